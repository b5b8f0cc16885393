/*
 * Marks a PC on the adventure panel: a click ticks its selection toggle and asks adventureguimain
 * to select this PC, whose maneuverscripts fill the panel's slots.
 */
using UnityEngine;

public class adventurepc : MonoBehaviour {
    public GameObject othispcstickbox;
    public adventureguimain advmainguiscript;
    public adventuremaneuver[] maneuverscripts = new adventuremaneuver[10];
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnClick()
    {
        othispcstickbox.GetComponent<UIToggle>().value=true;
        advmainguiscript.advselectpc(gameObject);
    }
}
