using UnityEngine;

public class gainbuffcheck : MonoBehaviour {//the message class sends to perform buffcalculations

	/// <summary>
	/// The base check always returns false, so the caller stops sending messages unless a subclass
	/// returns true.
	/// </summary>
	public virtual bool getbuffed(charactercombatsheet targettocheck,charactercombatsheet primarytarget,charactercombatsheet attacker) {
		bool returnbuff=false;

		return returnbuff;//returning true will continue calculating messages that need to be sent to the character
	}
}
