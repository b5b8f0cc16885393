using UnityEngine;

/// <summary>
/// Shows the hidden weapon at fshowtime and hides it at fhidetime, as fractions of normalized time.
/// </summary>
public class showhiddenweapon : StateMachineBehaviour
{
	// Currently used only for arrow swap
	
	public float fshowtime;
	public float fhidetime; // the anim events
	/// <summary>
	/// Each flag makes its action fire once per state entry. Normalized time keeps rising past 1 on
	/// loops, so without them the call would repeat every frame.
	/// </summary>
	[HideInInspector]
	public bool bisrevealfired;
	[HideInInspector]
	public bool bishidefired; // for use with animators that don't back up
	
	private charactercombatsheet charcombatscript;
	
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		charcombatscript = animator.gameObject.GetComponent<charactercombatsheet>();
		bisrevealfired = false;
		bishidefired = false;
	}
	
	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
			float currenttime = stateInfo.normalizedTime; // since stateinfo isn't a reference type
			if (currenttime >= fshowtime && !bisrevealfired)
			{
				charcombatscript.revealweapon();
				bisrevealfired = true;
			}
			if (currenttime >= fhidetime && !bishidefired)
			{
				charcombatscript.hideweapon();
				bishidefired = true;
			}
	}
}
