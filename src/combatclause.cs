/*
 * Base asset for conditional combat effects. checkclause fires the clause only when both the phase
 * and the type match. Subclasses supply fireclause and clauseinfo.
 */
using UnityEngine;

public class combatclause : ScriptableObject 
{
	private string sinfo = string.Empty;

	public ClauseTypes[] thisclausestype = new ClauseTypes[1];
	public Combatphase[] phases = new Combatphase[1];

	/// <summary>
	/// The phase matches if any entry equals currentphase or is Any. The type matches if any entry
	/// equals type or is None, or if type itself is None. For example, phases {Any} with types
	/// {None} fire on every call. The loops scan every entry without stopping early.
	/// </summary>
	public void checkclause(ClauseTypes type, charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase)
	{
		bool bincorrectphase = false;
		bool binrighttype = false;
		int j = 0;

		for (j = 0; j < phases.Length; ++j)
		{
			if(currentphase==phases[j] || phases[j]==Combatphase.Any)
			{
				bincorrectphase = true;
			}
		}

		for (j = 0; j < thisclausestype.Length; ++j)
		{
			if (type == thisclausestype[j] || thisclausestype[j]==ClauseTypes.None || type==ClauseTypes.None) 
			{
				binrighttype = true;
			}
		}

		if (bincorrectphase && binrighttype)
		{
			fireclause (target, attacker, currentphase, type);
		}
	}

	public virtual void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type)
	{
		Debug.Log ("ERROR: subtype should be firing instead!<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
	}

	/// <summary>
	/// The base version logs and returns null. Appending null to a string, as combatbane does, adds
	/// nothing.
	/// </summary>
	public virtual string clauseinfo()
	{
		Debug.Log ("ERROR: subtype should be firing instead!<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
		return null;
	}
}
