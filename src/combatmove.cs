/*
 * Move power asset that holds speed, skip range, per-terrain permissions, reactions to traps and
 * zones, and sound effects per weapon style. powerinfo builds the tooltip text from the stats, a
 * terrain summary, the swap forced movement and the path zone. terraindeets makes one pass over
 * Grid_Type_Moves. For the melee, climb and drop categories it keeps only the highest tier seen,
 * and for the other allowed terrain types it appends a phrase.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Move", menuName = "OnePath/Values/Move", order = 3)]
public class combatmove : combatpower 
{
	public bool BonusMove;
	public int ispeed;
	public int iskiprange;
	public combatzonescript movezone;
	
	public attackforcedmovement swapmovefm;
	
	/// <summary>
	/// Slots may be null; terraindeets skips them. Each entry's Gridtype names a terrain this move
	/// can enter or cross.
	/// </summary>
	public gridtypemoves[] Grid_Type_Moves = new gridtypemoves[10];

	/// <summary>
	/// Parallel arrays: resistgrid[k] and btrashgrid[k] are the flags for reactiongrids[k]. A flag
	/// array shorter than reactiongrids counts missing entries as false.
	/// </summary>
	public Gridtypes[] reactiongrids = new Gridtypes[0];
	public bool[] resistgrid = new bool[0];
	public bool[] btrashgrid = new bool[0];

	public combatclause[] reactionclauselist = new combatclause[0];
	
	/// <summary>
	/// Parallel to MoveSfxByStyle: a match at attackstyles[j] selects MoveSfxByStyle[j].
	/// </summary>
	public WeaponStyles[] attackstyles = new WeaponStyles[0];
	public movesfx[] MoveSfxByStyle = new movesfx[0];

	/// <summary>
	/// Returns the sound for the first matching style, otherwise MoveSfxByStyle[0]. MoveSfxByStyle
	/// therefore needs at least as many entries as attackstyles, and at least one entry for the
	/// fallback.
	/// </summary>
	public movesfx findsfxbystyle(WeaponStyles attackerstyle)
	{
		int j = 0;
		for (j = 0; j < attackstyles.Length; j++) 
		{
			if (attackerstyle == attackstyles[j])
			{
				return MoveSfxByStyle[j];
			}
		}
		return MoveSfxByStyle[0];
	}

	/// <summary>
	/// For example, ispeed 4 and iskiprange 2 give "Move 4 Skiprange 2", then the terrain lines,
	/// then the optional swap and zone lines.
	/// </summary>
	public override string powerinfo()
	{
		string info = string.Empty;
		info = info + "Move " + ispeed;
		info = info + " Skiprange " + iskiprange;
		info = info + terraindeets ();
		if (swapmovefm!=null)
		{
			info += "\n Swap Movement: "+ swapmovefm.clauseinfo ();
		}
		if (movezone!=null)
		{
			info+="\n Creates Zone On Path: ";
			info += movezone.zoneinfo ();
		}
		return info;
	}
	
	/// <summary>
	/// Builds the terrain section. Melee threat, climbing and dropping each show only their highest
	/// tier, so a list with RiseOne and RiseTwo prints just "Jump up to two.". Other types add
	/// comma-ended phrases in list order.
	/// </summary>
	string terraindeets()
	{
		string str = "\nTerrain Movement:";
		int level = 0;
		string levelinfo = string.Empty;

		int melee = 0;
		// Default texts apply when the list contains no matching type.
		string tadditionalmelee = "\nCannot enter melee threat!";

		int climbup = 0;
		string tadditionalup = string.Empty;

		int climbdown = 0;
		string tadditionaldown = string.Empty;

		string tadditionaltrap = string.Empty;

		string tadditionalzone = string.Empty;

		string tadditionalfoe = string.Empty;

		string breachinfo = "\nCannot cross open terrain! ";

		// Makes "Jump Fences" appear once even when both Fence and FenceEdge are listed.
		bool bishopover = false;

		string additional = "\n";
		int i = 0;
		for (i = 0; i < Grid_Type_Moves.Length; i++)
		{
			if (Grid_Type_Moves[i] == null)
			{
				continue;
			}
			if (Grid_Type_Moves[i].Gridtype==Gridtypes.Open)
			{
				breachinfo="\nCross open terrain, ";
			}

			if(!bishopover)
			{
				if (Grid_Type_Moves [i].Gridtype == Gridtypes.Fence || Grid_Type_Moves [i].Gridtype == Gridtypes.FenceEdge) 
				{
					bishopover = true;
					additional+="Jump Fences, ";
				}
			}

			if (Grid_Type_Moves [i].Gridtype == Gridtypes.Chasm) 
			{
				additional += "Leap Chasms up to "+iskiprange+", ";
			}
			if (Grid_Type_Moves [i].Gridtype == Gridtypes.Door) 
			{
				additional += "Breach Doors, ";
			}
			if (Grid_Type_Moves [i].Gridtype == Gridtypes.IronDoor) 
			{
				additional += "Breach Iron Doors, ";
			}
			if (Grid_Type_Moves [i].Gridtype == Gridtypes.StoneDoor) 
			{
				additional += "Breach Stone Doors, ";
			}
			if (Grid_Type_Moves [i].Gridtype == Gridtypes.Barrier) 
			{
				additional += "Smash Barriers, ";
			}
			if (Grid_Type_Moves [i].Gridtype == Gridtypes.IronBarrier) 
			{
				additional += "Smash Iron Barriers, ";
			}
			if (Grid_Type_Moves [i].Gridtype == Gridtypes.StoneBarrier) 
			{
				additional += "Smash Stone Barriers, ";
			}
			if (Grid_Type_Moves [i].Gridtype == Gridtypes.Trapsprung) 
			{
				additional += "Pass Through Sprung Traps, ";
			}

			// This inner loop does not use i, so it yields the same trap and zone lines on every
			// pass. It runs only if Grid_Type_Moves has at least one non-null slot.
			int g = 0;
			for (g=0; g<reactiongrids.Length; g++)
			{
				// IndexOf returns the first index holding the same value, so a repeated reaction
				// type always uses the flags of its first occurrence.
				int resistgridindex = System.Array.IndexOf(reactiongrids, reactiongrids[g]);
				bool iresist = false;
				bool itrash = false;
				// The length checks let the flag arrays be shorter than reactiongrids.
				if(btrashgrid.Length >resistgridindex && btrashgrid[resistgridindex])
				{
					itrash=btrashgrid[resistgridindex];
				}
				if(resistgrid.Length > resistgridindex && resistgrid[resistgridindex])
				{
					 iresist = resistgrid[resistgridindex];
				}

				if (reactiongrids[g]==Gridtypes.Trap)
				{
					// The trash flag only matters together with resist. Trash alone adds no line,
					// and resist alone gives the milder text.
					if(iresist && itrash)
					{
						tadditionaltrap = "\nJams and Evades Traps, ";
					}
					else if (iresist)
					{
						tadditionaltrap = "\nDodges and Springs traps, ";
					}
				}
				if (reactiongrids[g]==Gridtypes.Zone)
				{
					if(iresist && itrash)
					{
						tadditionalzone = "\nDestroys blocking zones";
					}
					else if (iresist)
					{
						tadditionalzone = "\nBreaches and resists blocking zones";
					}				
				}
				if (reactiongrids[g]==Gridtypes.OpenZoneFoe)
				{
					if(iresist && itrash)
					{
						tadditionalfoe = "\nDestroys open hostile zones";
					}
					else if (iresist)
					{
						tadditionalfoe = "\nBreaches and resists open hostile zones";
					}
				}
			}

			if (Grid_Type_Moves [i].Gridtype == Gridtypes.FoeOccupied) 
			{
				additional += "Pass through Foes, ";
			}
			if (Grid_Type_Moves [i].Gridtype == Gridtypes.AllyOccupied) 
			{
				additional += "Pass through Allies, ";
			}
			if (Grid_Type_Moves [i].Gridtype == Gridtypes.LadderUp) 
			{
				additional += "Climb Up Ladders, ";
			}
			if (Grid_Type_Moves [i].Gridtype == Gridtypes.LadderDown) 
			{
				additional += "Climb Down Ladders, ";
			}
			// Matched by enum name substring, so every Gridtypes member whose name contains
			// ClimbWallDown counts, as happens with ClimbWallUp below.
			if (Grid_Type_Moves[i].Gridtype.ToString().Contains("ClimbWallDown"))
			{
				additional += "Climb Down Walls, ";
			}
			if (Grid_Type_Moves[i].Gridtype.ToString().Contains("ClimbWallUp"))
			{
				additional += "Climb Up Walls, ";
			}

			// Threatened (tier 2) outranks Threatenedbutlast (tier 1). The text is replaced only
			// by a strictly higher tier, so list order does not matter.
			if (Grid_Type_Moves [i].Gridtype == Gridtypes.Threatenedbutlast 
			    || Grid_Type_Moves [i].Gridtype == Gridtypes.Threatened) 
			{
				if (Grid_Type_Moves [i].Gridtype == Gridtypes.Threatenedbutlast) 
				{
					levelinfo="\nMove into or out of melee threat (ends movement)";
					level = 1;
				}
				if (Grid_Type_Moves [i].Gridtype == Gridtypes.Threatened) 
				{
					levelinfo="\nMove freely through melee threat.";
					level = 2;
				}
				if (level > melee)
				{
					tadditionalmelee=levelinfo;
					melee=level;
				}
			}

			// For example, FenceRiseOne (tier 2) followed by RiseOne (tier 1) keeps "Jump up to
			// one with fence." because 1 is not above 2.
			if (Grid_Type_Moves [i].Gridtype.ToString().Contains("Rise")) 
			{
				if (Grid_Type_Moves[i].Gridtype==Gridtypes.RiseOne)
				{
					level=1;
					levelinfo="\nJump up to one.";
				}
				if (Grid_Type_Moves[i].Gridtype==Gridtypes.FenceRiseOne)
				{
					level=2;
					levelinfo="\nJump up to one with fence.";
				}
				if (Grid_Type_Moves[i].Gridtype==Gridtypes.RiseTwo)
				{
					level=3;
					levelinfo="\nJump up to two.";
				}
				if (Grid_Type_Moves[i].Gridtype==Gridtypes.FenceRiseTwo)
				{
					level=4;
					levelinfo="\nJump up to two with fence.";
				}
				if (Grid_Type_Moves[i].Gridtype==Gridtypes.RiseThree)
				{
					level=5;
					levelinfo="\nJump up to three.";
				}
				if (Grid_Type_Moves[i].Gridtype==Gridtypes.FenceRiseThree)
				{
					level=6;
					levelinfo="\nJump up to three with fence.";
				}
				
				if (level>climbup)
				{
					tadditionalup=levelinfo;
					climbup=level;
				}
			}
			// Drops use the same six-tier ranking as rises, with the fence variants ranked above
			// the plain drop of the same height.
			if (Grid_Type_Moves [i].Gridtype.ToString().Contains("Drop")) 
			{
				if (Grid_Type_Moves [i].Gridtype==Gridtypes.Dropone)
				{
					level=1;
					levelinfo="\nDrop down one.";
				}
				if (Grid_Type_Moves [i].Gridtype==Gridtypes.FenceDropone)
				{
					level=2;
					levelinfo="\nDrop down one with fence.";
				}
				if (Grid_Type_Moves [i].Gridtype==Gridtypes.DropTwo)
				{
					level=3;
					levelinfo="\nDrop down two.";
				}
				if (Grid_Type_Moves [i].Gridtype==Gridtypes.FenceDroptwo)
				{
					level=4;
					levelinfo="\nDrop down two with fence.";
				}
				if (Grid_Type_Moves [i].Gridtype==Gridtypes.DropThree)
				{
					level=5;
					levelinfo="\nDrop down three.";
				}
				if (Grid_Type_Moves [i].Gridtype==Gridtypes.FenceDropThree)
				{
					level=6;
					levelinfo="\nDrop down three wiht fence.";
				}

				if (level>climbdown)
				{
					tadditionaldown=levelinfo;
					climbdown=level;
				}
			}
		}

		// Output order is the open-terrain line, melee, trap, zone, open hostile zone, climb,
		// drop, then the comma list.
		str=str+breachinfo;
		str = str + tadditionalmelee;
		str = str + tadditionaltrap;
		str = str + tadditionalzone;
		str = str + tadditionalfoe;
		str = str + tadditionalup;
		str = str + tadditionaldown;
		str=str+additional;
		return str;
	}
}
