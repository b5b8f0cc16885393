/*
 * MyFunc prefixes barry with one, two or three for values 1 to 3; any other value returns the last
 * result, or null before the first match.
 */
using UnityEngine;

public class getinfo : MonoBehaviour {
	
	private int buttonvalue;
	private string sstring;

	// Use this for initialization
	void Start () {
	
	}
	

	public string MyFunc (int buttonvalue, string barry){

		if (buttonvalue == 1){
		
			sstring = "one" + barry;
			
		}
		if (buttonvalue == 2){
		
			sstring = "two" + barry;
			
		}
		
		if (buttonvalue == 3){
		
			sstring = "three" + barry;
			
		}
		
		return sstring;
		
		
	}
	
	void Update () {
	}
	
	

}
