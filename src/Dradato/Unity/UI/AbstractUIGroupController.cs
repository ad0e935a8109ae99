using Dradato.Unity.Components;
using Dradato.Unity.EditorAttributes;
using UnityEngine;
using UnityEngine.UI;

namespace Dradato.Unity.UI {
    public abstract class AbstractUIGroupController : MonoBehaviour, IStaticUIElement, ILocalable {
        [Header("States:")]
        [StateInspector]
        [SerializeField]
        protected UIState uiState;

        public UIState UIState { get { return uiState; } }

        protected virtual void Awake () {
        }

        protected virtual void Update () {
        }

        /// <summary>
        /// This returns true when any of the bits in the given state is set on uiState.
        /// </summary>
        public bool hasState (UIState state) {
            if ( 0 != (this.uiState & state)) {
                return true;
            }
            return false;
        }

        public abstract void changeLanguage (string localecode);
        public abstract void show ();
        public abstract void hide ();
    }
}
