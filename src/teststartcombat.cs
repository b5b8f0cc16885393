/*
 * Starts test combats on click by passing the combat master's test encounters to the walk master,
 * and copies hover state into a static flag on walkmaster.
 */
using UnityEngine;

public class teststartcombat : MonoBehaviour {
	private combatmaster combatscript;
	private walkmaster walkscript;

	bool bsecondcombat = false;
	
	void Start () {
	
		GameObject thiscombmast = GameObject.Find("C1 Combat Master");
		combatscript = thiscombmast.GetComponent<combatmaster>();
		
		GameObject thiswalkmast = GameObject.Find("U1");
		walkscript = thiswalkmast.GetComponent<walkmaster>();

	}
	
	void OnClick()
	{
		
	// The flag is set on the first click and never cleared, so every later click starts
	// testcombat2.
	if (!bsecondcombat)
	{
		Debug.Log("ENTERING FIRST COMBAT~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
		walkscript.combatstart(combatscript.testcombat);
		bsecondcombat = true;
	}
	else
	{
		Debug.Log("ENTERING SECOND COMBAT~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
		walkscript.combatstart(combatscript.testcombat2);
	}
		
	}
	
	void OnHover(bool bisOver)
	{
		walkmaster.bisOvergui=bisOver;
	}
}
