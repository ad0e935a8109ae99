using UnityEngine;

namespace Dradato.Unity.Components.StateMachine
{
    /// <summary>
    /// State machine observer is intended to observe unity mechanim states and to 
    /// provide a callback pattern to communicate with the Master Animation Controller. 
    /// </summary>
    public class StateMachineObserver : StateMachineBehaviour
    {
        public bool callbackOnEnter = true;
        public bool callbackOnExit = true;

        public string stateName;

        /// <summary>
        /// name is the configured stateName, which the controller uses for its lookups.
        /// </summary>
        public delegate void StateEventHandler(AnimatorStateInfo stateInfo, int layerIndex, string name);

        public event StateEventHandler EventStateEntered;
        public event StateEventHandler EventStateExited;

        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnStateEnter(animator, stateInfo, layerIndex);
            // Events fire only if callbackOnEnter or callbackOnExit made the controller subscribe
            // to them.
            if (EventStateEntered != null)
                EventStateEntered(stateInfo, layerIndex, stateName);
        }

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnStateExit(animator, stateInfo, layerIndex);
            if (EventStateExited != null)
                EventStateExited(stateInfo, layerIndex, stateName);
        }
    }
}
