using UnityEngine;

/// <summary>
/// Holds no data or behaviour; both callbacks are empty.
/// </summary>
public class titledata : MonoBehaviour {

	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
