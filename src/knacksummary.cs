/*
 * Shows its stored text as a tooltip, and clears it with null on hide.
 */
using UnityEngine;

public class knacksummary : MonoBehaviour {
public string sknacktooltip;

	void OnTooltip(bool show){
		if(show){
			UITooltip.ShowText(sknacktooltip);
		} else{
				UITooltip.ShowText(null);
		}

	}

}
