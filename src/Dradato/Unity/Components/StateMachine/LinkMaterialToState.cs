using UnityEngine;

namespace Dradato.Unity.Components.StateMachine {
    /// <summary>
    /// Drives a material float across linkRange in step with the state's normalized time.
    /// </summary>
    public class LinkMaterialToState : StateMachineBehaviour {
        ///
        //
        //  Properties
        //
        ///

        /// <summary>
        /// The linked material.
        /// </summary>
        public Material linkedMat;

        /// <summary>
        /// The linked attribute that is manipulated while state is active.
        /// </summary>
        public string linkedAttribute;

        /// <summary>
        /// The link range that will be applied to the linked attribute and state normalized time range.
        /// </summary>
        public Vector2 linkRange;

        /// <summary>
        /// Smooth the interpolation.
        /// </summary>
        public bool smoothInterpolation;

        private float lastNormalizedTime;

        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            if (smoothInterpolation) {
                // normalizedTime is clamped to 0..1 by Lerp and SmoothStep, so looping states hold
                // at linkRange.y after the first pass.
                linkedMat.SetFloat(linkedAttribute, Mathf.SmoothStep(linkRange.x, linkRange.y, stateInfo.normalizedTime));
            } else {
                linkedMat.SetFloat(linkedAttribute, Mathf.Lerp(linkRange.x, linkRange.y, stateInfo.normalizedTime));
            }

            // at the end of a max range state ensure that upper range limit is reached.
            lastNormalizedTime = stateInfo.normalizedTime;
        }

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            // Only states that got past 95% snap to the upper limit; earlier exits keep the last
            // value.
            if (lastNormalizedTime > 0.95f)
                linkedMat.SetFloat(linkedAttribute, linkRange.y);
        }
    }
}
