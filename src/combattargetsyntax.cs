/*
 * An empty behaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class combattargetsyntax : MonoBehaviour
{

	
	void Start ()
    {
	
	}
	
	
	void Update ()
    {
	
	}
}
