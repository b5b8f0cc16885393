/*
 * Defines an asset, made from the editor's create menu, that adds extra effects to an attack.
 * powerinfo turns each flag or value that is set into a line of a newline-separated description,
 * and returns an empty string when nothing is set.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AttackBooster", menuName = "OnePath/Values/AttackBooster", order = 2)]
public class combatbooster : combatattack {

	public bool bdodgethreat; // this will allow ranged attacks to be used in melee.
	public bool bboostaoe;
	public bool bsmashdoors;
	public bool bsmashbarriers;
	public bool bignoredefese;
	public bool bignorelos;
	public int bonuscritfromstealth;
	public int iaccuracy;
	public WeaponStyles changetothisstyle = WeaponStyles.None;

	public override string powerinfo(){
		string inforeturn = string.Empty;
		if (bdodgethreat){inforeturn += "Allows Ranged attacks to be used in melee.\n";}
		if (bboostaoe){inforeturn += "Boosts area of effect.\n";}
		if (bsmashdoors){inforeturn += "Smashes Doors\n";}
		if (bsmashbarriers){inforeturn += "Smashes Barriers\n";}
		if (bignoredefese){inforeturn += "Ignores modifiers to defence.\n";}
		if (bignorelos){inforeturn += "Bypasses walls and line of sight.\n";}
		// Only positive values are listed, so zero or a negative value adds no line.
		if (bonuscritfromstealth > 0){
			inforeturn += "Boosts critial factor while stealthed by: " + bonuscritfromstealth + "\n";
		}
		if (iaccuracy > 0){
			inforeturn += "Boosts accuracy by: " + iaccuracy + "\n";
		}
		if (changetothisstyle != WeaponStyles.None){
			inforeturn += "Changes weapon style to: " + changetothisstyle.ToString() + "\n";
		}
		// Only the first entry of each forced-movement array is described, and the length check
		// keeps an empty array from throwing.
		if (AttackFMByStyle.Length > 0 && AttackFMByStyle[0] != null){
			inforeturn += "Adds Primary Forced Movement: " + AttackFMByStyle[0].clauseinfo() + "\n";
		}
		if (SecondaryAttackFMByStyle.Length > 0 && SecondaryAttackFMByStyle[0] != null){
			inforeturn += "Adds Secondary Forced Movement: " + SecondaryAttackFMByStyle[0].clauseinfo() + "\n";
		}	
		// The zone's own optional area gives the name when it has one, and otherwise the attack's
		// area does. The zone's own details are added after the name.
		if (attackzone != null){
			if (attackzone.optionalzoneaoe != null){
				inforeturn += "Creates Zone: " + attackzone.optionalzoneaoe.sname + "\n";
			}else{
				inforeturn += "Creates Zone: " + attackaoe.sname + "\n";
			}
			inforeturn += attackzone.zoneinfo ();
		}
		return inforeturn;
	}

}
