/*
 * Holds the tag list for a bane and a display name, which is localized from the object's name and
 * falls back to the raw name when Localization returns null.
 */
using UnityEngine;
public class hazardbane : MonoBehaviour {

	public string[] sbanetags = new string[5];
	[HideInInspector]
	public string sbanename;
	void Awake () {
		if (Localization.Get(gameObject.name) != null) {
			sbanename=Localization.Get(gameObject.name);
		}
		else {
			sbanename=gameObject.name;
		}
	}

	void Start () {
	}

	void Update () {

	}
}
