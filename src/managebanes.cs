using UnityEngine;

public class managebanes : MonoBehaviour {
	
	/// <summary>
	/// Applies a bane to a character, checking its existing banes in slot order. Any existing bane
	/// listed as resistant blocks the new one completely. An upgrading bane swaps in the matching
	/// upgrade, and a removed bane is taken off after the check, before the add.
	/// </summary>
	public void checkbane (banedata banetocheck, GameObject ochar, bool bfirebanegui)
	{
		characterbasesheet ocharsheet = ochar.GetComponent<characterbasesheet>();
		
		banedata banetoadd = banetocheck;
		
		bool bisthere = false;
		bool benhanced = false;
		bool bwaspreviously = false;
		int iremove = 0;
		
		//go through the character's existing banes:
		for (int b = 0; b < ocharsheet.banelist.Length; b ++)
		{
			
			//check for current bane match to any of the resistant banes of the bane to be added:
			for (int rb = 0; rb <  banetocheck.resistantbanes.Count; rb ++)
			{
				if (ocharsheet.banelist[b] && ocharsheet.banelist[b] == banetocheck.resistantbanes[rb])
				{
					bisthere = true;
					// Returns straight away, so nothing is removed or added, whatever the earlier
					// slots matched.
					return;
				}
			}
			
			//check for current bane match to any of the upgrading banes of the bane to be added:
			for (int ub = 0; ub <  banetocheck.upgradingbanes.Count && (!benhanced && !bisthere); ub++)
			{
				if (ocharsheet.banelist[b] && ocharsheet.banelist[b] == banetocheck.upgradingbanes[ub])
				{
					// upgradebanes is read with the index of upgradingbanes, so the two lists must
					// stay the same length and in the same order.
					banetoadd = banetocheck.upgradebanes[ub];
					benhanced = true;
					break;
				}
			}
			
			//check for current bane match to any of the removing banes of the bane to be added:
			for (int rmb = 0; rmb <  banetocheck.removedbanes.Count && (!bwaspreviously && !bisthere); rmb++)
			{
				if (ocharsheet.banelist[b] && ocharsheet.banelist[b] == banetocheck.removedbanes[rmb])
				{
					// Only one bane is removed per call, once every slot has been checked. Once
					// bwaspreviously is set the removal loop no longer runs for later slots.
					iremove = b;
					bwaspreviously = true;
					break;
				}
			}
		}
		if (bwaspreviously)
		{
			removebane(ocharsheet, iremove, ocharsheet.banelist[iremove]);
		}
		
		//add the bane, or the new improved bane!
		addbane(ocharsheet, banetoadd, bfirebanegui);
		
	}
	
	/// <summary>
	/// Pushes the new bane into slot 0 and shifts older banes back one slot. Whatever was in slot 4
	/// is overwritten and taken off the counts, so banelist and ibanedurations need at least six
	/// entries.
	/// </summary>
	public virtual void addbane (characterbasesheet targetsheet, banedata banetoadd, bool bfirebangui)
	{
		if (targetsheet.banelist[4] != null)
		{
			targetsheet.ibanecount --;
			if (targetsheet.banelist[4].bisBoon) { targetsheet.igoodbooncount --; } else { targetsheet.ibadbanecount --; }
		}
		//shift the battle bane array down, adding the new bane at the front
		for (int e = 3; e >= 0; e--)
		{
			// Runs from the back so that each bane is copied before its slot is overwritten.
			targetsheet.banelist[e + 1] = targetsheet.banelist[e];
			targetsheet.ibanedurations[e + 1] = targetsheet.ibanedurations[e];
		}
		targetsheet.banelist[0] = banetoadd;
		targetsheet.ibanedurations[0] = banetoadd.iduration;
		targetsheet.ibanecount ++;
		
		if (banetoadd.bisBoon)
		{
			targetsheet.igoodbooncount ++;		
		}
		else
		{
			targetsheet.ibadbanecount ++;
		}
		
		if (banetoadd.BaneParticle)
		{
			targetsheet.spawnparticle(banetoadd.BaneParticle, banetoadd.fbaneparticlespawndelay);
		}
	}
	
	/// <summary>
	/// An index above 5 means the slot is unknown, so it is looked up by identity. Lookup returns 9
	/// when the bane is not found, and then nothing is removed.
	/// </summary>
	public virtual void removebane(characterbasesheet targetsheet, int iindextoremove, banedata baneremoved)
	{
		if (iindextoremove > 5)
		{
			iindextoremove = findbane (targetsheet, baneremoved);
			if (iindextoremove == 9) {return;}
		}
		
		//shift the battle bane array up, losing whatever bane happened to be in the removed position:
		for (; iindextoremove < 4 && iindextoremove < targetsheet.ibanecount; iindextoremove ++)
		{
			targetsheet.banelist[iindextoremove] = targetsheet.banelist[iindextoremove+1];
			targetsheet.ibanedurations[iindextoremove] = targetsheet.ibanedurations[iindextoremove+1];
		}
		// Slots past the shifted range are cleared, with -1 marking an empty duration.
		for (; iindextoremove < 5; iindextoremove ++)
		{
			targetsheet.banelist[iindextoremove] = null;
			targetsheet.ibanedurations[iindextoremove] = -1;
		}
		targetsheet.ibanecount --;
		
		if (baneremoved.bisBoon)
		{
			targetsheet.igoodbooncount --;		
		}
		else
		{
			targetsheet.ibadbanecount --;
		}
	}
	
	/// <summary>
	/// Returns the first slot holding banetofind, or 9 if it is not in slots 0 to 4.
	/// </summary>
	public int findbane (characterbasesheet targetssheet, banedata banetofind)
	{
		int ibaneindex = 9;
		for (int i = 0; i<5; i++)
		{
			if (banetofind == targetssheet.banelist[i])
			{
				ibaneindex = i;
				break;
			}
		}
		return (ibaneindex);
	}
}
