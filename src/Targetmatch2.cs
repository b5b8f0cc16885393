using UnityEngine;

/// <summary>
/// Adds a second movement-matching window to targetmatch, so one animation state can drive two
/// movement paths.
/// </summary>
public class Targetmatch2 : targetmatch
{
	// Transform adjustment to best match alternative animations

	public float SecondStart;
	public float SecondEnd;
	public float Seconddownwardoffset;
	public float Secondoutwardoffset;
	public float Secondrotationaloffset;
	public AnimationMatchStages secondmatchstage;
	[HideInInspector]
	public bool bgo2;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		// Arms the second path on each state entry; each flag fires once and is only reset by the
		// next entry.
		bgo2 = true;
	}
	
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (thischar!=null)
		{
			// go ahead and load this first
			if (stateInfo.normalizedTime>=FirstStart-0.01f && bgo)		// 0.01 is to account for transition from idle to walk 
			{
				thischar.specialmovepath(FirstStart, FirstEnd, firstmatchstage, Firstdownwardoffset, Firstoutwardoffset, Firstrotationaloffset);
				bgo=false;		// good so far; reset when we run a new animation
			}
			if (stateInfo.normalizedTime>=SecondStart-0.01f && bgo2)
			{
				thischar.specialmovepath(SecondStart, SecondEnd, secondmatchstage, Seconddownwardoffset, Secondoutwardoffset, Secondrotationaloffset);
				bgo2=false;		// good so far; reset when we run a new animation
			}

			// Touchdown fires once per entry, after the target point is reached.
			if (stateInfo.normalizedTime>=TouchdownTime && btouchdowngo)
			{		// when first target is reached, we can take care of minor tasks, like determine if this is a good dodge point or not
				thischar.touchdown();
				btouchdowngo = false;
			}
		}
	}
}
