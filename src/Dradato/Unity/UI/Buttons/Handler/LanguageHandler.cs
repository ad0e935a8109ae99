/*
 * Acts as a language button that joins a ButtonGroup and, when clicked, selects itself, deselects
 * the rest and asks ApplicationController to switch to the locale given to setup. setup must run
 * before the first click, since triggerInteraction uses the group without a null check.
 */
using Dradato.Unity.Debugging;
using Dradato.Unity.UI.Buttons;
using UnityEngine;
using UnityEngine.UI;
using Dradato.Commons.XML.Config;

namespace Dradato.Unity.UI.Buttons.Handler {
    public class LanguageHandler : AbstractInteractionHandler {
        protected ButtonGroup btnGroup;
        protected AbstractExtendedButton button;

        protected string localeCode = string.Empty;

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

        public void setup(ButtonGroup group, string locale ) {
            this.btnGroup = group;
            this.btnGroup.addButton(button);

            this.localeCode = locale;
        }

        public override void triggerInteraction () {
            button.setSelected(true);
            btnGroup.deselectOtherButtons(button);

            // localeCode stays empty until setup supplies one.
            ApplicationController.Instance.changeLanguage(localeCode);
        }
    }
}
