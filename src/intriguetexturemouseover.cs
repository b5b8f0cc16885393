/*
 * Marks the pointer as over the GUI on hover, shows its tooltip, and on click selects the stored
 * character if one is set.
 */
using UnityEngine;

public class intriguetexturemouseover : MonoBehaviour {
public walkmaster walkscript;
[HideInInspector]public string sloctooltip;
[HideInInspector]public GameObject opc;

void OnHover(bool bisOver){
	walkmaster.bisOvergui=bisOver;
}

void OnTooltip(bool show){
	if(show){
		UITooltip.ShowText(sloctooltip);
	} else {
		UITooltip.ShowText(null);
	}
}

void OnClick(){

		if(opc){
	walkscript.selectpc(opc);
		}
}

}//klass
