/*
 * Clickdone stores the given state in a shared static and prints it.
 */
using UnityEngine;

public class whatstate : MonoBehaviour {
	
	public static int iwhatstate;
	
		

	
	
	public void Clickdone(int state){
		
		
		iwhatstate = state;
		
		print (iwhatstate);
	}
	
}
