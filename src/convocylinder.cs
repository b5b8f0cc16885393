using UnityEngine;

/// <summary>
/// Carries no behaviour yet.
/// </summary>
public class convocylinder : MonoBehaviour {

    //object acts as a visual tracker between the npc and PC in converstions
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
