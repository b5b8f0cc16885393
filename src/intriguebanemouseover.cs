/*
 * Marks the pointer as over the GUI while hovered, and shows the stored tooltip text, clearing it
 * with null when hidden.
 */
using UnityEngine;

public class intriguebanemouseover : MonoBehaviour {
public intriguebane banedata;
public managecombatgui guiscript;
[HideInInspector]public string sbanetooltip;

void OnHover(bool bisOver){
	walkmaster.bisOvergui=bisOver;
}

void OnTooltip(bool show){
	if(show){
		UITooltip.ShowText(sbanetooltip);
	} else {
		UITooltip.ShowText(null);
	}
}

} //class
