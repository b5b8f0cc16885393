/*
 * Shows the localized text for the current description key as a tooltip, and clears it on hide.
 */
using UnityEngine;

public class intriguetooltip : MonoBehaviour {
	public string scurrentdescriptionkey=string.Empty;

	void Start(){

	}
	
	void OnTooltip(bool show){
		if(show){
			UITooltip.ShowText(Localization.Get( scurrentdescriptionkey ));
		} else {
			UITooltip.ShowText(null);
		}
	}
		
}
