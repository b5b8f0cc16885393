/*
 * Holds a compile-time string constant that testconstants2 prints at startup.
 */
using UnityEngine;

public class testconstants1 : MonoBehaviour {
	
	public const string booyah = "<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<booyah! constants work!!!";
}
