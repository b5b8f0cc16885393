/*
 * Animator state behaviour with two switches. Once the state's normalized time reaches
 * fturnofftime, it disables the character's collider and applies bgravity and bvisible. At
 * fturnontime it restores collider, gravity and visibility.
 */
using UnityEngine;

public class collideroff : StateMachineBehaviour
{
	public float fturnofftime;
	public float fturnontime;
	
	[HideInInspector]
	public bool bcollideroffgo;
	[HideInInspector]
	public bool bcolliderongo;
	public bool bgravity = true;
	public bool bvisible = true;
	[HideInInspector]
	public charactercombatmovement movingchar;
	
	override public void OnStateEnter( Animator animator,  AnimatorStateInfo  stateInfo,  int  layerIndex)
	{
		// Both flags are re-armed on each entry, so each switch fires at most once per pass. If
		// fturnontime is not later than fturnofftime, both run in the same frame and the restore
		// wins.
		bcollideroffgo = true;
		bcolliderongo = true;
		movingchar = animator.gameObject.GetComponent<charactercombatmovement>();
	}
	
	override public void OnStateUpdate( Animator animator,  AnimatorStateInfo  stateInfo,  int  layerIndex)
	{
		if (bcollideroffgo == true && stateInfo.normalizedTime >= fturnofftime)
		{
			movingchar.GetComponent<Rigidbody>().useGravity = bgravity;
			movingchar.GetComponent<Collider>().enabled = false;
			movingchar.visbility(bvisible);
			bcollideroffgo = false;
		}
		if (bcolliderongo == true && stateInfo.normalizedTime >= fturnontime)
		{
			movingchar.GetComponent<Rigidbody>().useGravity = true;
			movingchar.GetComponent<Collider>().enabled = true;
			movingchar.visbility(true);
			bcolliderongo = false;
		}
		
	}
	
	
	
}
