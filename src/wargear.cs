/*
 * Equipment asset created from the editor menu, holding a name, texture, type enums, two boosters
 * and two models. OnEnable fills an empty name from the asset name.
 */
using UnityEngine;


[CreateAssetMenu (fileName = "Wargear", menuName = "OnePath/Equipment/Wargear", order = 2)]
public class wargear : Equipment {
	public string swargearname;
	public Texture txwargear;
	public wargeartypes thiswargeartype;
	public WeaponTypes thisweapontype;
	public equipmenttype thisequipmenttype;
	
	public combatbooster firstbooster;
	public combatbooster secondbooster;
	public GameObject wargearobject;
	public GameObject wargearobject2;
	
	void OnEnable(){
		if (swargearname == string.Empty){
			swargearname = base.name;
		}
	}
	
}
