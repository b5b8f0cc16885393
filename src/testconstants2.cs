using UnityEngine;

public class testconstants2 : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	
		// Logs the constant once at startup; Update is empty.
		print(testconstants1.booyah);
		
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
