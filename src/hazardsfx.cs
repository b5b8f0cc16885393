/*
 * Component whose Start and Update bodies are empty, so it does no work per frame.
 */
using UnityEngine;

public class hazardsfx : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}
