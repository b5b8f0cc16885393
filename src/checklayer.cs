using UnityEngine;

/// <summary>
/// Logs the layer this object is on at start-up.
/// </summary>
public class checklayer : MonoBehaviour
{
	void Awake()
	{
		print ("gui Camera layer initialized on layer: " + gameObject.layer);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
