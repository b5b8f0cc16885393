/*
 * Logs the root of this object's transform hierarchy once, at start.
 */
using UnityEngine;

public class checktransformroot : MonoBehaviour {

	// Use this for initialization
	void Start () {
		print (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>transform root is: " + transform.root);
	}
}
