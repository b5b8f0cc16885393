/*
 * On start, copies the flavour text from the weak knack and the name from the object, and fills in
 * the creed line only for creeds.
 */
using UnityEngine;

public class intriguetechnique : MonoBehaviour {
[HideInInspector]
public string sknackname, screed, sknackflavour;
public knackdata weakknack, strongknack;
public string sknacktag, sknacktype;

public bool bisacreed, bneedsatarget;

void Start(){
	sknackflavour=weakknack.sknackflavour;
	sknackname=gameObject.name;

	if(bisacreed){
		screed="[b]Creed:[/b] Each PC can only use one Creed per Intrigue. \n";
	} else {
		screed=string.Empty;
	}
}






}//klass
