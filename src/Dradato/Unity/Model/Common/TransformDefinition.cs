/*
 * Holds a position, an optional rotation and an optional scale, read from "position", "rotation"
 * and "scale" children or passed in directly, and writes them onto a GameObject's transform. The
 * position is always written and defaults to the origin. Rotation and scale are written only when
 * present, so a missing one leaves the object's current value unchanged.
 */
using System.Xml;
using UnityEngine;

namespace Dradato.Unity.Model.Common
{
    public class TransformDefinition
    {
        public const string NODE_NAME = "transform";

        private Vector3 position = default(Vector3);
        private Quaternion? rotation;
        private Vector3? scale;

        public TransformDefinition(XmlNode node)
        {
            for (var k = 0; k < node.ChildNodes.Count; k++)
            {
                var child = node.ChildNodes.Item(k);

                if (child.Name.Equals("position"))
                {
                    // A position child must carry x, y and z; otherwise parseVector3 returns null
                    // and this cast throws InvalidOperationException.
                    position = (Vector3)AbstractUnityXMLParser.parseVector3(child);
                }
                else if (child.Name.Equals("rotation"))
                {
                    Vector3? tmpRot = AbstractUnityXMLParser.parseVector3(child);

                    if (tmpRot.HasValue)
                    {
                        // The XML gives Euler angles in degrees; an incomplete rotation child is
                        // skipped, so rotation stays null.
                        rotation = Quaternion.Euler(tmpRot.Value.x, tmpRot.Value.y, tmpRot.Value.z);
                    }
                }
                else if (child.Name.Equals("scale"))
                {
                    // An incomplete scale child leaves scale null, so applyScale does nothing.
                    scale = AbstractUnityXMLParser.parseVector3(child);
                }
            }
        }

        public TransformDefinition(Vector3 pos, Quaternion? rot = null, Vector3? scale = null)
        {
            position = new Vector3(pos.x, pos.y, pos.z);

            if (rot.HasValue)
            {
                var r = rot.Value.eulerAngles;
                rotation = Quaternion.Euler(r.x, r.y, r.z);
            }

            if (scale.HasValue)
            {
                this.scale = new Vector3(scale.Value.x, scale.Value.y, scale.Value.z);
            }
        }

        public Vector3 Position
        {
            get { return position; }
        }

        public Quaternion? Rotation
        {
            get { return rotation; }
        }

        public Vector3? Scale
        {
            get { return scale; }
        }

        /// <summary>
        /// Position and rotation are set in world space, while scale is set as localScale.
        /// </summary>
        public void applyTransform(GameObject gobj)
        {
            applyPosition(gobj);
            applyRotation(gobj);
            applyScale(gobj);
        }

        public void applyPosition(GameObject gobj)
        {
            gobj.transform.position = position;
        }

        public void applyRotation(GameObject gobj)
        {
            if (rotation != null)
            {
                gobj.transform.rotation = (Quaternion)rotation;
            }
        }

        public void applyScale(GameObject gobj)
        {
            if (scale != null)
            {
                gobj.transform.localScale = (Vector3)scale;
            }
        }

        /// <summary>
        /// Only the position is included; rotation and scale are not printed.
        /// </summary>
        public override string ToString()
        {
            return "TransformDef[ position: " + position.ToString() + " ]";
        }
    }
}
