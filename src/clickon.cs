/*
 * On left click, ray-casts up to 100 units from the main camera. The hit object becomes the shared
 * active object, and this object is re-parented under it, one unit below its origin.
 */
using UnityEngine;

public class clickon : MonoBehaviour {
	public static GameObject whosactive;

	void Update () {
		if (Input.GetKeyDown(KeyCode.Mouse0)) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit3d;
			if (Physics.Raycast(ray, out hit3d, 100)) {
				whosactive = hit3d.transform.gameObject;
				gameObject.transform.parent = whosactive.transform;
				transform.localPosition = new Vector3(0f,-1f,0f);
			}
			print (whosactive);
		}
	}
}
