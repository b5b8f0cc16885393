/*
 * Builds a wall of up to five cells taken from thisgrid.findpoints(target, 2), keeping those
 * exactly as far from the attacker as the target is and passing checkaoeloe from the attacker or
 * the target.
 */
using UnityEngine;
using Gamelogic.Grids;
using System;

[CreateAssetMenu(fileName = "AoeWallFive", menuName = "OnePath/AOE/AoeWallFive", order = 7)]
public class aoewall5 : combataoe {
    public override PointyHexPoint[] aoe(combatgridmain thisgrid, int irange, PointyHexPoint attacker, PointyHexPoint target, bool baseaoerangetype) {
        if (attacker == target) return null;
        //find neighbours of target
        int refdist = target.DistanceFrom(attacker);
            PointyHexPoint[] results = thisgrid.findpoints(target, 2);
            PointyHexPoint[] realresults = new PointyHexPoint[5];
            int discounter = 0, countrealpoints = 0;
            // Scanning stops once five cells are kept, so the order of findpoints decides which
            // survive; e.g. a target 3 away gives refdist 3, and a candidate 4 away is skipped.
            for (; discounter < results.Length && countrealpoints < realresults.Length; discounter++) {
                PointyHexPoint cell = results[discounter];
                //test distance
                if (cell.DistanceFrom(attacker) != refdist) continue;
                if (thisgrid.checkaoeloe(attacker, cell) || thisgrid.checkaoeloe(target, cell)) {
                    realresults[countrealpoints] = cell;
                    countrealpoints++;
                }
            }
            Array.Resize(ref realresults, countrealpoints);
        return realresults;
    }
}
