/*
 * Opens a door for a given opener. It changes line-of-sight blocking for the door's blocker and
 * disables every door collider. It picks a swing direction away from the opener, then marks this
 * grid cell and any extra cells open.
 */
using UnityEngine;

public class opendoor : MonoBehaviour
{
	public Transform thisdoor;
	public Transform doortarget;
	public Transform doorlosblocker;
	
	private gridcellscript thisgrid;
	private Animator anim;
	
	/// <summary>
	/// Additional grid cells the door spans; each one is opened along with the main cell.
	/// </summary>
	public gridcellscript[] extracells = new gridcellscript[0];
	
	void Start ()
	{
		anim = thisdoor.GetComponent<Animator>();
		thisgrid = GetComponent<gridcellscript>();
	}
	
	public void gatego (Transform topener)
	{
		print ("gatego firing");
		
		// stop blocking line of sight
		Transform tblocker;
		if (doorlosblocker)
		{
			tblocker = doorlosblocker;
		}
		else
		{
			tblocker = transform;
		}
		thisgrid.maingridscript.losscript.changeblocklos(tblocker);
		
		// turn off the door's colliders
		Collider[] doorcolliders = thisdoor.GetComponentsInChildren<Collider>();
		foreach (Collider thiscollider in doorcolliders)
		{
			thiscollider.enabled = false;
		}
		
		// swing away from whoever opened it
		Vector3 openerpos = topener.position;
		openerpos.y = 0f;
		Vector3 doorpos = thisdoor.position;
		doorpos.y = 0f;
		Vector3 todoor = openerpos - doorpos;
		Quaternion lookrotation = Quaternion.LookRotation(todoor);
		// Compares the door's facing with the flat direction from the door to the opener. An
		// opener straight ahead gives 0 and keeps the inward swing; one directly behind gives 180
		// and sets gateswingout.
		float fangle = Quaternion.Angle(thisdoor.rotation, lookrotation);
		if (fangle > 90f)
		{
			anim.SetBool("gateswingout", true);
		}
		else
		{
			anim.SetBool("gateswingout", false);
		}
		anim.SetBool("gateopen", true);
		
		// open up the grid
		thisgrid.gridtype = Gridtypes.Open;
		for (int i = 0; i < extracells.Length; i++)
		{
			extracells[i].gridtype = Gridtypes.Open;
		}
	}
}
