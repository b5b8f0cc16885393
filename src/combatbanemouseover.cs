/*
 * Bane icon handler. Hovering sets walkmaster's over-GUI flag and asks managecombatgui to show or
 * hide the bane preview. Clicking passes the bane to combatmaster while combat controls are on.
 * Both scripts come from the object named C1 Combat Master.
 */
using UnityEngine;

public class combatbanemouseover : MonoBehaviour {

	public combatbane banedata;
	public combatmaster combatscript;
	public managecombatgui guiscript;
	public bool bispcbane;
	
	void Awake()
	{
		GameObject gcombatmaster = GameObject.Find("C1 Combat Master");
		if (gcombatmaster)
		{
			guiscript = gcombatmaster.GetComponent<managecombatgui>();
			combatscript = gcombatmaster.GetComponent<combatmaster>();
		}
		
	}
	void OnHover (bool bisOver)
	{
		walkmaster.bisOvergui = bisOver;
		banepreview(bisOver);
	}
	public void banepreview(bool bisOver)
	{
		if (banedata)
		{
			guiscript.banemousover(banedata, bisOver, bispcbane);
		}
		
	}
	
	
	void OnClick()
	{
		if (combatmaster.bcombatcontrolson == true && banedata != null)
		{
			combatscript.rightclickbaneicon(banedata);
		}
	}

}
