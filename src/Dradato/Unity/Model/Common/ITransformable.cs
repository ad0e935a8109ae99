using UnityEngine;

namespace Dradato.Unity.Model.Common
{
    public enum AssetType
    {
        Unknown,
        Model,
        Image,
        Video,
        Audio,
        Text
    }

    /// <summary>
    /// A definition whose transform can be applied to a GameObject.
    /// </summary>
    public interface ITransformable
    {
        TransformDefinition Transform { get; }
        bool hasTransform();
        void applyTransform(GameObject gobj);
        void applyPosition(GameObject gobj);
        void applyRotation(GameObject gobj);
        void applyScale(GameObject gobj);
    }
}
