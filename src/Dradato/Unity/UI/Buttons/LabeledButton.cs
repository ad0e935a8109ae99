/*
 * Builds a button with a text label taken from a child GameObject named Label. Awake registers
 * that child for the press scaling and fills labelFont and labelText from its Text when they are
 * unset, and Update writes the label fields onto the Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Dradato.Unity.Debugging;

namespace Dradato.Unity.UI.Buttons {
    public class LabeledButton : AbstractExtendedButton {
        [Header("Label")]
        public Font labelFont;

        [TextArea(3, 3)]
        public string labelText;

        [Range(0, 300)]
        public int labelSize = 14;

        public Color labelColor = Color.black;

        protected Text componentLabel;

        public Text ComponentLabel { get { return componentLabel; } }

        protected override void Awake () {
            base.Awake();

            Transform labelObj = this.gameObject.transform.Find("Label");
            // Without a Label child, Awake stops here, so neither the press scaling nor
            // componentLabel is set up.
            if (labelObj == null) {
                UnityLogger.editorError("there is no GameObject named 'Label' as child on " + gameObject.name);
                return;
            }

            //Apply scaling to label, when pressed and released
            this.addToDefaultMouseDownScale(labelObj.GetComponent<RectTransform>());


            if (componentLabel == null) {
                componentLabel = labelObj.GetComponent<Text>();
            }
            if (labelFont == null) {
                labelFont = componentLabel.font;
            }

            if (labelText == null) {
                labelText = componentLabel.text;
            }
        }

        protected override void Update () {
            base.Update();
            // Copies every frame, so changes made directly on the Text component are replaced by
            // these fields.
            componentLabel.text = labelText;
            componentLabel.color = labelColor;
            componentLabel.font = labelFont;
            componentLabel.fontSize = labelSize;
        }
    }
}
