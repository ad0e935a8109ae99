/*
 * Subscribes triggerInteraction to the Interaction event of the AbstractExtendedButton on the same
 * GameObject in Awake and unsubscribes in OnDestroy, so subclasses only implement the reaction to
 * a click.
 */
using Dradato.Unity.UI.Buttons;
using UnityEngine;

namespace Dradato.Unity.UI {
    [RequireComponent(typeof( AbstractExtendedButton))]
    public abstract class AbstractInteractionHandler : MonoBehaviour, IInteractionHandler {

        protected virtual void Awake () {
            GetComponent<AbstractExtendedButton>().Interaction.AddListener(triggerInteraction);
        }

        protected virtual void OnDestroy () {
            GetComponent<AbstractExtendedButton>().Interaction.RemoveListener(triggerInteraction);
        }

        public abstract void triggerInteraction ();
    }
}
