/*
 * On click, sends target a Clickdone message naming this object as the clicker.
 */
using UnityEngine;

public class clickboop : MonoBehaviour {

	public GameObject target;
	
	void OnClick()
	{
		target.SendMessage("Clickdone", gameObject);
		print (target);
	}
}
