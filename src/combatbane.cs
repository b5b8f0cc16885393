/*
 * Builds a bane's display text: the duration, then one line per clause in clauselist.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Bane", menuName = "OnePath/Values/Bane", order = 4)]
public class combatbane : banedata 
{
	public combatclause[] clauselist = new combatclause[5];

	public string baneinfo()
	{
		string info = "Duration "+ iduration;
		// unused slots of the clause list are empty
		foreach (combatclause clausee in clauselist)
		{
			// Null slots are skipped, so a five-slot list with two clauses gives three lines.
			if (clausee != null)
			{
				info = info +"\n"+clausee.clauseinfo();
			}
		}
		return info;
	}
}
