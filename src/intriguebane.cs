/*
 * On start, stores the object's name as the bane name and adds a label prefix and a trailing
 * newline to the focus and other texts, but only when they are not empty.
 */
using UnityEngine;

public class intriguebane : MonoBehaviour {
public Texture tbanepic;
public string sbanefocus, sbanedescription, sbaneflavour;
public intriguebane[] replacebanes=new intriguebane[6];
/// <summary>
/// Matched by index: a held bane equal to powerupbanes[j] is swapped for upgradedbanes[j].
/// </summary>
public intriguebane[] powerupbanes=new intriguebane[6];
public intriguebane[] upgradedbanes=new intriguebane[6];
public GameObject obaneowner;
[HideInInspector]
public string sbanename;
public int[] ibaneschecks=new int[5], ibanestats=new int[5], ibanesvalues=new int[5];

void Start(){
	sbanename=gameObject.name;

	//filtering bane description
	if(sbanefocus!=string.Empty){
			sbanefocus="Focus: "+sbanefocus+"\n";
	}
	
	if(sbanedescription!=string.Empty){
			sbanedescription="Other: "+sbanedescription+"\n";
	}
}

} //class
