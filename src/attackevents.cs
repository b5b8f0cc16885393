/*
 * Animator state behaviour that calls the combat master's attackfire once when normalized time
 * reaches fgotime and, when AttackEndsHere is set, clears the attack flag and calls
 * waitforattackover on exit.
 */
using UnityEngine;

public class attackevents : StateMachineBehaviour{ 

    public float fgotime;
    public bool AttackEndsHere = true;
    [HideInInspector] public bool bisfired;
    combatmaster combatscript; 

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The combat master is read from the animated object's charactercombatsheet on every
        // entry, and bisfired is cleared so each entry can fire once.
        combatscript = animator.gameObject.GetComponent<charactercombatsheet>().combatscript;
        bisfired = false;
    }
   
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float t = stateInfo.normalizedTime;        
        if (t >= fgotime && !bisfired) {
            combatscript.attackfire();
            bisfired = true;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (AttackEndsHere)
        {
            animator.SetBool("attack", false);
            combatscript.waitforattackover();
        }
    }
}
