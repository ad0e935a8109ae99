/*
 * Reads an input-settings XML element into typed fields and exposes them as properties. The
 * constructor stores the node and calls parseNodes at once. parseNodes reads attributes on the
 * node itself, the required virtualKeyboard child and an optional gestures child. A missing
 * optional value keeps its field initializer. Of all the setters, only DefaultVirtualKeyboard
 * writes back into the XML. CurrentVirtualKeyboard and AutoRotation change in-memory state only.
 * cleanUp drops the node, so DefaultVirtualKeyboard must not be set afterwards.
 */
using System.Xml;
using System;
using System.Globalization;


namespace Dradato.Commons.XML.Config
{
    public class ST4UInput:IXmlDoc
    {
        public const string NODE_NAME = "input";
        /// <summary>
        /// Parsed by member name, ignoring case, from the defaultSetting attribute; the setter
        /// writes the name back in the same form.
        /// </summary>
        public enum VirtualKeyboard { Off=0, Small=1, Large=2};
        /// <summary>
        /// Parsed from the autoRotationOrientation attribute, ignoring case; for example
        /// "portraitonly" gives PortraitOnly.
        /// </summary>
        public enum AutoRotationOrientation { Allowed=0, LandscapeOnly=1, PortraitOnly=2};

        private XmlNode xmlNode;

        private VirtualKeyboard defaultVirtualKeyboard;
        private VirtualKeyboard currentVirtualKeyboard;

        /// <summary>
        /// Kept when the node has no autoRotationOrientation attribute.
        /// </summary>
        private AutoRotationOrientation autoRotation = AutoRotationOrientation.LandscapeOnly;
        /// <summary>
        /// The four drag multipliers stay 1.0 when there is no gestures child, and the three
        /// optional ones also stay 1.0 when their own attribute is absent.
        /// </summary>
        private float dragSpeedMultiplier = 1.0f;
        private float dragSpeedMultiplierTouch = 1.0f;
        private float dragSpeedMultiplierSeq = 1.0f;
        private float dragSpeedMultiplierTouchSeq = 1.0f;
        /// <summary>
        /// Stays 0 when there is no gestures child.
        /// </summary>
        private float dragTolerance;
        private float touchTolerance;
        private float zoomSpeedMultiplier = 1.0f;
        private bool isCursorVisible = true;

        public ST4UInput(XmlNode node)
        {
            xmlNode = node;
            parseNodes();
        }

        public ST4UInput.VirtualKeyboard DefaultVirtualKeyboard
        {
            get
            {
                return defaultVirtualKeyboard;
            }
            set
            {
                defaultVirtualKeyboard = value;
                // Writes the enum name, for example Small becomes "Small", which parseNodes can
                // read back; needs the virtualKeyboard child and its defaultSetting attribute to
                // exist.
                xmlNode.SelectSingleNode("virtualKeyboard").Attributes["defaultSetting"].Value = defaultVirtualKeyboard.ToString();
            }
        }

        public ST4UInput.VirtualKeyboard CurrentVirtualKeyboard
        {
            get
            {
                return currentVirtualKeyboard;
            }
            set
            {
                // Kept in memory only, and reset to the default on every parseNodes call.
                currentVirtualKeyboard = value;
            }
        }

        public ST4UInput.AutoRotationOrientation AutoRotation
        {
            get
            {
                return autoRotation;
            }
            set
            {
                autoRotation = value;
            }
        }

        public float DragSpeedMultiplier
        {
            get
            {
                return dragSpeedMultiplier;
            }
        }

        public float DragSpeedMultiplierTouch
        {
            get
            {
                return dragSpeedMultiplierTouch;
            }
        }

		public float DragSpeedMultiplierSeq
		{
			get 
			{
				return dragSpeedMultiplierSeq;
			}
		}

		public float DragSpeedMultiplierTouchSeq
		{
			get
			{
				return dragSpeedMultiplierTouchSeq;
			}
		}

        public float DragTolerance
        {
            get
            {
                return dragTolerance;
            }
        }

        public float TouchTolerance
        {
            get
            {
                return touchTolerance;
            }
        }

        public float ZoomSpeedMultiplier
        {
            get
            {
                return zoomSpeedMultiplier;
            }
        }

        public bool IsCursorVisible
        {
            get
            {
                return isCursorVisible;
            }
        }

        public XmlNode XmlNode
        {
            get
            {
                return xmlNode;
            }
        }

        public void parseNodes()
        {
            if (xmlNode.Attributes["isCursorVisible"] != null)
            {
                // Boolean.Parse accepts "true" or "false" in any letter case; any other text
                // throws FormatException.
                isCursorVisible = Boolean.Parse(xmlNode.Attributes["isCursorVisible"].Value);
            }
            if (xmlNode.Attributes["autoRotationOrientation"] != null)
            {
                // ignoreCase is true; a numeric string such as "2" is also accepted and cast to
                // the enum.
                autoRotation = (AutoRotationOrientation)Enum.Parse(typeof(AutoRotationOrientation), xmlNode.Attributes["autoRotationOrientation"].Value, true);
            }
            XmlNode virtualKeyboardNode = xmlNode.SelectSingleNode("virtualKeyboard");
            // virtualKeyboard and its defaultSetting attribute are required; without them this
            // line throws NullReferenceException.
            defaultVirtualKeyboard = (VirtualKeyboard)Enum.Parse(typeof(VirtualKeyboard), virtualKeyboardNode.Attributes["defaultSetting"].Value, true);
            // The current setting starts out equal to the configured default.
            currentVirtualKeyboard = defaultVirtualKeyboard;

            XmlNode gesturesNode = xmlNode.SelectSingleNode("gestures");
            if (gesturesNode != null)
            {
                // dragSpeed, dragTolerance, touchTolerance and zoomSpeed are required once
                // gestures exists. InvariantCulture means "1.5" is read with a dot on every system
                // locale.
                dragSpeedMultiplier = float.Parse(gesturesNode.Attributes["dragSpeed"].Value, CultureInfo.InvariantCulture);
				if (gesturesNode.Attributes["dragSpeedTouch"] != null) {
					dragSpeedMultiplierTouch = float.Parse (gesturesNode.Attributes ["dragSpeedTouch"].Value, CultureInfo.InvariantCulture);
				}
                if (gesturesNode.Attributes["dragSpeedSeq"] != null) {
                    dragSpeedMultiplierSeq = float.Parse (gesturesNode.Attributes ["dragSpeedSeq"].Value, CultureInfo.InvariantCulture);
                }
                if (gesturesNode.Attributes["dragSpeedTouchSeq"] != null) {
                    dragSpeedMultiplierTouchSeq = float.Parse (gesturesNode.Attributes ["dragSpeedTouchSeq"].Value, CultureInfo.InvariantCulture);
                }
                dragTolerance = float.Parse(gesturesNode.Attributes["dragTolerance"].Value, CultureInfo.InvariantCulture);
                touchTolerance = float.Parse(gesturesNode.Attributes["touchTolerance"].Value, CultureInfo.InvariantCulture);
                zoomSpeedMultiplier = float.Parse(gesturesNode.Attributes["zoomSpeed"].Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Only releases the node reference; parsed values stay readable.
        /// </summary>
        public void cleanUp()
        {
            xmlNode = null;
        }
    }
}
