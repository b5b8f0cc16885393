using UnityEngine;

/// <summary>
/// Holds a button prefab and does nothing else.
/// </summary>
public class pcbuttonmanager : MonoBehaviour
{
	public GameObject pcbuttonprefab;
	
	// Use this for initialization
	void Start ()
	{
	}
}
