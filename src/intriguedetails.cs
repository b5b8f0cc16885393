/*
 * A data holder with no behaviour: name, description and texture, five-slot object and transform
 * arrays, and ten-slot unlock flags, values and description keys.
 */
using UnityEngine;

public class intriguedetails : MonoBehaviour {
//public
public statemachinedialogue masterscript;
public string sfullname, sdescript;
public Texture txbase;
public GameObject[] onpc=new GameObject[5];
public Transform[] thublocs=new Transform[5];
public bool[] bintrigueunlocked=new bool[10];
public int[] iintriguevalues=new int[10];
public string[] sintriguedescriptionkeysunlocked=new string[10];
public string[] sintriguedescriptionkeyslocked=new string[10];

} //class
