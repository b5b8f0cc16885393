/*
 * Holds one knack's texts and per-check arrays; on awake it takes its tag from the parent
 * technique's object name and formats its texts for tooltips.
 */
using UnityEngine;

public class knackdata : MonoBehaviour {
	[HideInInspector]public string sknacktag;
	private intriguetechnique parenttech;
	public string sknacktargetinfo, sknackinfo, sknackfocusinfo, sknackflavour;
	public int[] iknackchecks=new int[5], iknackstats=new int[5], iknackvalues=new int[5], ifocusbonusvalue=new int[5];

	void Awake(){
		if(gameObject.transform.parent.gameObject!=null){
			parenttech=gameObject.transform.parent.gameObject.GetComponent<intriguetechnique>();
			if(parenttech){
			// The technique's Start names it later, so its object name is read here.
			sknacktag=parenttech.gameObject.name;

			}
		}

	//filtering knack description
	if(sknacktargetinfo!=string.Empty){
			sknacktargetinfo="Target: "+sknacktargetinfo+"\n";
	}

	if(sknackinfo!=string.Empty){
		sknackinfo=sknackinfo+"\n";
	}

	// Unlike the other texts, the focus line gets a newline even when it is empty.
	sknackfocusinfo=sknackfocusinfo+"\n";

			// Always wrapped, so an empty flavour still shows as empty italic quotes.
			sknackflavour="[i]\""+sknackflavour+"\"[/i]";

	}

}
