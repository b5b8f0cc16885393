/*
 * Asset for an attack power: damage and crit factors for primary and secondary targets, defence
 * type, range, area, and per-weapon-style effects. attackstyles, AttackSfxByStyle, AttackFMByStyle
 * and SecondaryAttackFMByStyle are parallel arrays, so entry i of each belongs to style
 * attackstyles[i]. powerinfo builds the descriptive text for the power.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Attack", menuName = "OnePath/Values/Attack", order = 1)]
public class combatattack : combatpower
{
	
	public DefenceTypes DefenceType;
	public int iprimarydmg;
	public int iprimarycritfactor;
	public int isecondarydmg;
	public int isecondarycritfactor;
	
	
	public combatclauseaddbane[] banelist = new combatclauseaddbane[5];
	public TargetTypes[] PrimaryDmgTargets = new TargetTypes[5];
	public TargetTypes[] SecondaryDmgTargets = new TargetTypes[5];
	
	public WeaponStyles[] attackstyles = new WeaponStyles[1];
	public attacksfx[] AttackSfxByStyle = new attacksfx[1];
	public attackforcedmovement[] AttackFMByStyle = new attackforcedmovement[1];
	public attackforcedmovement[] SecondaryAttackFMByStyle = new attackforcedmovement[1];
	
	
	public bool buseinmelee;//can this attack be used in melee?
	public bool bstrikefromattacker;
	public int irange;
	public combataoe attackaoe;
	public combatzonescript attackzone;
	public combatmove attackmove;
	
	
	/// <summary>
	/// Returns the sfx at the first index whose style matches the attacker. With no match it falls
	/// back to entry 0, so AttackSfxByStyle needs at least one entry.
	/// </summary>
	public attacksfx findsfxbystyle(WeaponStyles attackerstyle)
	{	
		for (int counter = 0; counter < attackstyles.Length; counter++)
		{
			if (attackerstyle == attackstyles[counter])
			{
				return AttackSfxByStyle[counter];
			}
		}
		return AttackSfxByStyle[0];
	}
	
	/// <summary>
	/// Walks AttackFMByStyle's length while reading attackstyles and SecondaryAttackFMByStyle at
	/// the same index, so both must be at least as long. A style entry equal to zero matches any
	/// attacker. For non-primary targets the secondary entry is returned even when it is null.
	/// </summary>
	public attackforcedmovement findFMSFXbystyle(WeaponStyles attackerstyle, bool bisprimarytarget)
	{
		for (int counter = 0; counter < AttackFMByStyle.Length; counter++)
		{
			if (attackerstyle == attackstyles[counter] || attackstyles[counter] == 0)
			{
				if (bisprimarytarget)
				{
					return AttackFMByStyle[counter];
				}
				else
				{
					return SecondaryAttackFMByStyle[counter];
				}
			}
		}
		
		// Without a matching index, falls back to entry 0 of the table that fits the target kind.
		// It returns null if that entry is empty.
		if (AttackFMByStyle.Length > 0 && AttackFMByStyle[0] && bisprimarytarget)
		{
			return AttackFMByStyle[0];
		}
		else if (SecondaryAttackFMByStyle.Length > 0 && SecondaryAttackFMByStyle[0] && ! bisprimarytarget)
		{
			return SecondaryAttackFMByStyle[0];
		}
		return null;
	}
	
	public override string powerinfo()
	{
		string sdisplay = string.Empty;
				
		if (DefenceType == DefenceTypes.MeleeDefence)
		{
			sdisplay+= "Melee Attack \n";
		}
		else if (buseinmelee)
		{
			sdisplay += "Ranged Attack (useable in melee)\n";
		}
		else
		{
			sdisplay += "Ranged Attack \n";
		}
		
		// Each attack asset needs an attackaoe, since its sname is read here.
		sdisplay += "Range " + irange + " " + attackaoe.sname + "\n";
		//power base dmg and crit
		sdisplay += "Primary Base Damage: " + iprimarydmg + "\n Critical: " + iprimarycritfactor + "\n";
		// Each listed target type adds its tag, so repeated entries repeat the text; types not
		// checked here add nothing.
		foreach (TargetTypes thistype in PrimaryDmgTargets)
		{
			if (thistype == TargetTypes.Primarytarget)
			{
				sdisplay += "(Primary Target)";
			}
			if (thistype == TargetTypes.FoesOnly)
			{
				sdisplay += "(Foes Only)";
			}
			if (thistype == TargetTypes.EveryOne)
			{
				sdisplay += "(All Targets)";
			}
		}
		
		sdisplay += "\n Secondary Base Damage: " + isecondarydmg + "\n Critical: " + isecondarycritfactor + "\n";
		foreach (TargetTypes thistype in SecondaryDmgTargets)
		{
			if (thistype == TargetTypes.NotPrimary)
			{
				sdisplay += "(Secondary Targets)";
			}
			if (thistype == TargetTypes.FoesOnly)
			{
				sdisplay += "(Foes Only)";
			}
			if (thistype == TargetTypes.EveryOne)
			{
				sdisplay += "(All Targets)";
			}
		}
		//power fm
		if (AttackFMByStyle.Length > 0 && AttackFMByStyle[0] != null)
		{
			sdisplay += "\n Primary Forced Movement: " + AttackFMByStyle[0].clauseinfo();
		}
		if (SecondaryAttackFMByStyle.Length > 0 && SecondaryAttackFMByStyle[0] != null)
		{
			sdisplay += "\n Secondary Forced Movement: " + SecondaryAttackFMByStyle[0].clauseinfo();
		}
		if (attackzone != null)
		{
			// The zone's own area is shown when it is set, otherwise the attack's area.
			if (attackzone.optionalzoneaoe != null)
			{
				sdisplay += "\n Creates Zone: " + attackzone.optionalzoneaoe.sname;
			}
			else
			{
				sdisplay += "\n Creates Zone: " + attackaoe.sname;
			}
			
			sdisplay += attackzone.zoneinfo();
		}
		return sdisplay;
	}
	
	
	
	
	
}
