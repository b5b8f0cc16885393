/*
 * Animator state behaviour that times a move's effects. On entry it picks the aura and burst
 * prefabs for the current move and the combatant's fighting style. It spawns the aura as a child
 * of the animated object, then removes it and spawns the burst. Both spawn points are reset to the
 * animated object on each entry, replacing any inspector values.
 */
using UnityEngine;

public class moveaura : StateMachineBehaviour
{	
	/// <summary>
	/// Compared with normalized state time, so 0.5 means halfway through the first play of the
	/// state.
	/// </summary>
	public float fspawntime;
	public float fdeletetime;
	public Transform tauraloc;
	public Transform tburstloc;
	
	private bool bgo;
	private bool bburst;
	private combatmaster combatscript;
	private charactercombatsheet thiscombatant;
	private Transform tauraspawned;
	private Transform tburstspawned;
	
	private Transform taura;
	private Transform tburst;
	
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		bgo = true;
		bburst = false;
		combatscript = animator.GetComponent<charactercombatmovement>().combatscript;
		thiscombatant = animator.GetComponent<charactercombatsheet>();
		tauraloc = animator.gameObject.transform;
		tburstloc = tauraloc;
		
		// Moves with no style effects leave the prefabs unset here; each spawn below repeats this
		// length check.
		if (combatscript.currentmove.MoveSfxByStyle.Length > 0)
		{
			taura = combatscript.currentmove.findsfxbystyle(thiscombatant.FightingStyle).taura;
			tburst = combatscript.currentmove.findsfxbystyle(thiscombatant.FightingStyle).tburst;
		}
	}
	
	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (bgo && stateInfo.normalizedTime >= fspawntime && combatscript.currentmove.MoveSfxByStyle.Length > 0)
		{
			tauraspawned = Instantiate(taura, tauraloc.position, tauraloc.rotation)as Transform;
			tauraspawned.parent = tauraloc;
			// Clearing bgo ends the aura spawn and arms the burst check.
			bgo = false;
		}
		// The burst spawns once after fdeletetime has passed, or when the state exits before that.
		if (!bgo && !bburst && stateInfo.normalizedTime >= fdeletetime && combatscript.currentmove && combatscript.currentmove.MoveSfxByStyle.Length > 0)
		{
			if (tauraspawned != null)
			{
				Destroy(tauraspawned.gameObject);
			}
			if (tburst != null)
			{
				tburstspawned = Instantiate(tburst, tburstloc.position, tburstloc.rotation);
			}
			bburst = true;
		} // kill aura at a certain point
	}
	
	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (!bburst && combatscript.currentmove && combatscript.currentmove.MoveSfxByStyle.Length > 0)
		{
			if (tauraspawned != null)
			{
				Destroy(tauraspawned.gameObject);
			}
			if (tburst != null)
			{
				tburstspawned = Instantiate(tburst, tburstloc.position, tburstloc.rotation)as Transform;
			}
		}

	}
}
