using UnityEngine;

namespace Dradato.Unity.Components.StateMachine
{
    public enum AnimatorStateType
    {
        Default
    }

    /// <summary>
    /// A state of the animator that the master animation controller observes.
    /// </summary>
    public class AnimatorState
    {
        public int idHash;
        public string name;
        public AnimatorStateType type;
    }

    /// <summary>
    /// A material attribute set to a value when a state is entered.
    /// </summary>
    [System.Serializable]
    public class LinkedMaterialSetup
    {
        public Material material;
        public string attribute;
        public float value;
    }
}
