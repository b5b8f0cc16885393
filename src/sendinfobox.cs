/*
 * On click, asks the target's getinfo for a string built from buttonvalue and barry, then prints
 * it.
 */
using UnityEngine;

public class sendinfobox : MonoBehaviour {
	
	public int buttonvalue;
	public string barry;
	
	public GameObject otarget;
	
	
	private string sinfo;
	
	void OnClick () {
	
		getinfo infogetter = otarget.GetComponent<getinfo>();
		
		
		
		
		sinfo = infogetter.MyFunc(buttonvalue, barry);
		
		print (sinfo);
	}
}
