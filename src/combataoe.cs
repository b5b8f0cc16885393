/*
 * Base asset for area-of-effect shapes on the hex grid. Subclasses override aoe, and the helpers
 * pick a neighbouring cell toward a ranged target and compare cell heights.
 */
using UnityEngine;
using Gamelogic.Grids;
using System.Linq;

public class combataoe : ScriptableObject 
{
	public string sname;
	public bool branged;
	public combataoe boostedaoe;

	public virtual PointyHexPoint[] aoe(combatgridmain thisgrid, int irange, PointyHexPoint attacker, PointyHexPoint target, bool baseaoerangetype)
	{
		PointyHexPoint[] eaoepoints = new PointyHexPoint[1];
		return eaoepoints;
	}

	/// <summary>
	/// Returns the neighbour of attacker that is strictly closest to the target. If no neighbour is
	/// closer than attacker, it returns attacker; on ties the earlier neighbour is kept.
	/// </summary>
	public PointyHexPoint fakemelee(PointyHexPoint attacker, PointyHexPoint rangedtargethex)
	{
		var arrayNbrs = attacker.GetNeighbors().ToArray();
		int i = 0;
		PointyHexPoint fake = attacker;
		for (i = 0; i < 6; i++) 
		{
			if (arrayNbrs[i].DistanceFrom(rangedtargethex)<fake.DistanceFrom(rangedtargethex))
			{
				fake = arrayNbrs[i];
			}
		}
		return fake;
	}

	/// <summary>
	/// True only when both cells' gridcellscript heights are exactly equal. Both transforms must
	/// carry that component.
	/// </summary>
	public bool checkaltitude(Transform tattackhex, Transform ttargethex)
	{
		if (tattackhex.GetComponent<gridcellscript>().fgridheight!=ttargethex.GetComponent<gridcellscript>().fgridheight) 
		{
			return false;
		} 
		return true;
	}
}
