/*
 * On state exit, clears the animator's attack flag and calls waitforattackover on the combat
 * master looked up by object name at entry.
 */
using UnityEngine;

public class attackends : StateMachineBehaviour
{
    combatmaster combatscript; 

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameObject oc = GameObject.Find("C1 Combat Master");
        // combatscript is only assigned when the named object is found.
        if(oc)  combatscript = oc.GetComponent<combatmaster>();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("attack", false);
        combatscript.waitforattackover();
    }
}
