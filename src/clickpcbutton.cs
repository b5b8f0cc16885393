/*
 * Portrait button for one PC. Hovering sets walkmaster's over-GUI flag, clicking selects opc
 * through walkmaster, and the tooltip shows opc's name.
 */
using UnityEngine;

public class clickpcbutton : MonoBehaviour {
	public GameObject ocontrol;
	public GameObject opc;
	walkmaster walkscript;
	
	void Start()
	{
		walkscript = ocontrol.GetComponent<walkmaster>();
	}
	
	
	void OnHover (bool bisOver)
	{
		walkmaster.bisOvergui = bisOver;
	}
	void OnClick ()
	{
		if (intriguetutemaster.bisintute == false)
		{
		walkscript.selectpc(opc);
		}
		else
		{
			// During the intrigue tutorial, a click turns on the selection toggle of walkmaster's
			// active PC instead.
			basecharacterinfo walkscript = walkmaster.oactivepc.GetComponent<clickoncharacter>().characterscript;
			GameObject thischaractertoggle = walkscript.opcselectbutton;
			thischaractertoggle.GetComponent<UIToggle>().value = true;
			
		}
	}
	
	void OnTooltip(bool show)
	{
		if (show)
		{
			UITooltip.Show(opc.name);
		}
		else
		{
			UITooltip.Show(null);
		}
	}
}
