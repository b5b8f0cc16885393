/*
 * Animator state behaviour that calls tdarriveeventstrigger on the object's
 * charactercombatmovement once the state's normalized time reaches feventsactivate, and
 * tdarriveactiondone when the state exits.
 */
using UnityEngine;

public class arriveaction : StateMachineBehaviour
{
    public float feventsactivate;  
    charactercombatmovement movescript;
    bool bgo;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        movescript = animator.gameObject.GetComponent<charactercombatmovement>();
        // Reset on every entry so the trigger fires once per entry; a feventsactivate of 0.5 fires
        // halfway through the first play.
        bgo = true;
    }
    
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (bgo && stateInfo.normalizedTime >= feventsactivate) {
            movescript.tdarriveeventstrigger();
            bgo = false;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        movescript.tdarriveactiondone();
    }
}
