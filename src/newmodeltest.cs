/*
 * Test button that looks up the modelmanager on the object named U1 at start, logs a line on
 * click, and reports hover to walkmaster.bisOvergui.
 */
using UnityEngine;

public class newmodeltest : MonoBehaviour
{
	private modelmanager modelscript;
	
	// Use this for initialization
	void Start ()
	{
		GameObject walkmaster = GameObject.Find("U1"); // find walkmaster
		if (walkmaster)
		{
			modelscript = walkmaster.GetComponent<modelmanager>();
		}
	}

	
	void OnClick()
	{
		print ("CHANGING MODEL HERE~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
	}
	
	void OnHover(bool bisOver)
	{
		walkmaster.bisOvergui = bisOver;
	}
}
