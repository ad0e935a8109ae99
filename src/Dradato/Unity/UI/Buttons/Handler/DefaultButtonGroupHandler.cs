/*
 * Puts its button into a ButtonGroup through setup, removes it again on destroy, and applies the
 * group's mode when the button is clicked.
 */
using Dradato.Unity.UI.Buttons;

namespace Dradato.Unity.UI.Buttons.Handler {
    public class DefaultButtonGroupHandler : AbstractInteractionHandler {
        protected ButtonGroup btnGroup;
        protected AbstractExtendedButton button;

        protected override void Awake () {
            base.Awake();
            button = gameObject.GetComponent<AbstractExtendedButton>();
        }

        protected override void OnDestroy () {
            if (btnGroup != null) {
                btnGroup.removeButton(button);
            }
            base.OnDestroy();
        }

        public void setup(ButtonGroup group) {
            btnGroup = group;
            btnGroup.addButton(button);
        }

        public override void triggerInteraction () {
            if( btnGroup==null) {
                Dradato.Unity.Debugging.UnityLogger.Instance.error("DefaultButtonGroupHandler has no ButtonGroup assigned.");
                return;
            }
            if (this.btnGroup.isRadio()) {
                button.setSelected(true);
                btnGroup.deselectOtherButtons(button);
            } else if (btnGroup.isRadioOrNone() ) {
                // RadioOrNone toggles and clears the others only when the button ended up
                // selected, so a click on the selected button leaves the group empty.
                button.setSelected( !button.IsSelected);
                if(button.IsSelected) {
                    btnGroup.deselectOtherButtons(button);
                }

            } else {
                // In Checkbox mode only this button toggles.
                button.setSelected( !button.IsSelected);
            }
        }
    }
}
