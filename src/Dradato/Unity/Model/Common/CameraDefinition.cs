/*
 * Describes a camera setup: a type, a distance and an angle with their min and max bounds, a
 * rotation offset, and an optional transform. It is built either from an XML node, where every
 * numeric attribute is optional and defaults to 0, or from constructor arguments. The getters
 * expose the values, for example to a camera behaviour's changeCamera, and the apply methods
 * forward to the transform, so they need hasTransform to be true.
 */
using System;
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace Dradato.Unity.Model.Common
{
    public class CameraDefinition : ITransformable
    {
        public const string NODE_NAME = "camera";

        /// <summary>
        /// The type attribute is matched to these names ignoring case, so "orbit" parses to Orbit.
        /// </summary>
        public enum CameraType
        {
            Unknown = -1, Orbit = 0
            
        }

        private float distance;
        private float angle;
        private float minAngle;
        private float maxAngle;
        private float minDistance;
        private float maxDistance;
        private float rotOffset;
        
        private CameraType type = CameraType.Unknown;
		private TransformDefinition transform;
        
        public CameraDefinition(XmlNode node)
		{
		    // The type attribute is required; a missing attribute throws NullReferenceException,
		    // and an unknown name throws ArgumentException.
		    type = (CameraType)Enum.Parse(typeof(CameraType), node.Attributes["type"].Value, true);

            if (node.Attributes["distance"] != null)
		    {
                // InvariantCulture makes "2.5" parse as 2.5 even under a culture that uses a comma
                // as the decimal separator.
                distance = Single.Parse(node.Attributes["distance"].Value, CultureInfo.InvariantCulture);
            }

            if (node.Attributes["angle"] != null)
            {
                angle = Single.Parse(node.Attributes["angle"].Value, CultureInfo.InvariantCulture);
            }

            if (node.Attributes["minAngle"] != null)
            {
                minAngle = Single.Parse(node.Attributes["minAngle"].Value, CultureInfo.InvariantCulture);
            }

            if (node.Attributes["maxAngle"] != null)
            {
                maxAngle = Single.Parse(node.Attributes["maxAngle"].Value, CultureInfo.InvariantCulture);
            }

            if (node.Attributes["minDistance"] != null)
            {
                minDistance = Single.Parse(node.Attributes["minDistance"].Value, CultureInfo.InvariantCulture);

                // When no distance is given, the starting distance is minDistance, so
                // minDistance="3" on its own gives Distance 3. An explicit distance always wins,
                // because this checks for the attribute, not the field value.
                if (node.Attributes["distance"] == null)
                {
                    distance = minDistance;
                }
            }

            if (node.Attributes["maxDistance"] != null)
            {
                maxDistance = Single.Parse(node.Attributes["maxDistance"].Value, CultureInfo.InvariantCulture);
            }

            if (node.Attributes["offset"] != null)
            {
                // The XML name is "offset", but the value is exposed as RotOffset.
                rotOffset = Single.Parse(node.Attributes["offset"].Value, CultureInfo.InvariantCulture);
            }

			// find child nodes
			for (var i = 0; i < node.ChildNodes.Count; i++)
			{
				var cn = node.ChildNodes.Item(i);
				
				// Only the first transform child is used; any later ones are ignored.
				if (cn.Name.Equals(TransformDefinition.NODE_NAME))
				{
					transform = new TransformDefinition(cn);
					break; // ONLY ONE TRANSFORM POSSIBLE!
				}
			}
		}

        /// <summary>
        /// Unlike the XML constructor, this constructor never derives distance from minDistance;
        /// each value is taken exactly as passed.
        /// </summary>
        public CameraDefinition(CameraType type, TransformDefinition transform = null,
            float distance = 0, float minDistance = 0, float maxDistance = 0,
            float angle = 0, float minAngle = 0, float maxAngle = 0, float offset = 0)
        {
            this.type = type;
            this.transform = transform;

            this.distance = distance;
            this.minDistance = minDistance;
            this.maxDistance = maxDistance;

            this.angle = angle;
            this.minAngle = minAngle;
            this.maxAngle = maxAngle;

            this.rotOffset = offset;
        }
    
		public TransformDefinition Transform
		{
			get { return transform; }
		}

        public float Distance
        {
            get { return distance; }
        }

        public float Angle
        {
            get { return angle; }
        }

        public float MinAngle
        {
            get { return minAngle; }
        }

        public float MaxAngle
        {
            get { return maxAngle; }
        }

        public float MaxDistance
        {
            get { return maxDistance; }
        }

        public float MinDistance
        {
            get { return minDistance; }
        }

        public float RotOffset
        {
            get { return rotOffset; }
        }

        public bool hasTransform()
		{
			if (transform == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// This requires a transform; when hasTransform() is false, this and the three methods
		/// below throw NullReferenceException.
		/// </summary>
		public void applyTransform(GameObject gobj)
		{
			transform.applyTransform(gobj);
		}

		public void applyPosition(GameObject gobj)
		{
			transform.applyPosition(gobj);
		}

		public void applyRotation(GameObject gobj)
		{
			transform.applyRotation(gobj);
		}

		public void applyScale(GameObject gobj)
		{			
			transform.applyScale(gobj);
		}

		public override string ToString()
		{
			string val = type.ToString();

			if (hasTransform())
			{
				val += ", " + transform.ToString();
			}			

			return "CameraDef[ " + val + " ]";
		}
	}
}
