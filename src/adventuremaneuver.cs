/*
 * Holds one maneuver's icon, type, description key and strong and weak tags for the adventure
 * panel. Awake sets sname to the localized object name, or to the raw name when the lookup returns
 * null.
 */
using UnityEngine;

public class adventuremaneuver : MonoBehaviour {
    public Texture tmaneuver;
    public string stype;
    public string sdescriptionkey;
    public string sstrongtag;
    public string sweaktag;
    [HideInInspector]
    public string sname;
    // Use this for initialization
    void Awake() {
        if (Localization.Get(gameObject.name) != null)
        {
            sname = Localization.Get(gameObject.name);
        }
        else
        {
            sname = gameObject.name;
        }
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
