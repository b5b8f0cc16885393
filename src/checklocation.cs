using UnityEngine;

public class checklocation : MonoBehaviour {
	public Vector3 vpcloc;
	// Use this for initialization
	void Start () {
		vpcloc = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Start stores the world position but compares it here with the local position, so the
		// first frame logs whenever the two differ.
		if (vpcloc != transform.localPosition)
		{
			vpcloc = transform.localPosition;
			print ("********************************>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>NEW POSITION: " + transform.localPosition);
		}
	
	}
}
