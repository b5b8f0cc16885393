/*
 * Clickdone records the clicking object in a shared static and prints it.
 */
using UnityEngine;

public class whoisactive : MonoBehaviour {
	
	public static GameObject owhosactive;
	

		

	
	
	void Clickdone(GameObject clicker){
		
		
		owhosactive = clicker;
		
		print (clicker);
	}
	
}
