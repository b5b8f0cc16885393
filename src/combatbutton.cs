/*
 * NGUI button for a combat power slot. Hovering sets the shared over-GUI flag and asks the GUI
 * manager for mouseover info. Clicking forwards the index and type to the combat master, but only
 * while combat controls are on.
 */
using UnityEngine;

public class combatbutton : MonoBehaviour {
	public combatmaster combatscript;
	public Buttontypes buttontype;
	public int ibutton;
	[HideInInspector]
	public managecombatgui guiscript;

	public UILabel label;
	public UITexture texture;
	
	void Awake () 
	{
		GameObject combatmastermanage = GameObject.Find ("C1 Combat Master");
		if (combatmastermanage) 
		{
			combatscript = combatmastermanage.GetComponent<combatmaster>();
		}
		// Depends on combatscript being set, either found above or assigned in the inspector.
		guiscript = combatscript.guimanagerscript;
	}
	
	void OnHover(bool bisover) 
	{
		walkmaster.bisOvergui = bisover;
		guiscript.powerbuttonmouseover (ibutton, buttontype, bisover);
	}
	
	void OnClick() 
	{
		if(combatmaster.bcombatcontrolson)
		{
			combatscript.presscombatbutton (ibutton, buttontype);
		}
	}
}
