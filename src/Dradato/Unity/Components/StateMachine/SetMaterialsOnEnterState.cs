/*
 * When its Animator state is entered, writes each listed setup's float value to the named property
 * of that setup's material, in list order. If two setups target the same material property, the
 * later one wins.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dradato.Unity.Components.StateMachine
{
    public class SetMaterialsOnEnterState : StateMachineBehaviour
    {
        public List<LinkedMaterialSetup> linkedSetups = new List<LinkedMaterialSetup>();

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            foreach (LinkedMaterialSetup setup in linkedSetups)
            {
                setup.material.SetFloat(setup.attribute, setup.value);
            }
        }
    }
}
