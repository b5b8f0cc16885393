/*
 * Builds a wall of up to seven cells along the ring of cells at the target's distance from the
 * attacker, taking candidates from findpoints(target, 3) and keeping those that pass checkaoeloe
 * from attacker or target.
 */
using UnityEngine;
using Gamelogic.Grids;
using System;

[CreateAssetMenu(fileName = "AoeWallSeven", menuName = "OnePath/AOE/AoeWallSeven", order = 8)]
public class aoewall7 : combataoe {
    public override PointyHexPoint[] aoe(combatgridmain thisgrid, int irange, PointyHexPoint attacker, PointyHexPoint target, bool baseaoerangetype) {
        // Attacker and target on the same cell give null rather than a wall.
        if (attacker == target) return null;
        //find neighbours of target
        int refdist = target.DistanceFrom(attacker);
            PointyHexPoint[] results = thisgrid.findpoints(target, 3);
            PointyHexPoint[] realresults = new PointyHexPoint[7];
            int discounter = 0, countrealpoints = 0;
            // The loop ends once seven cells are kept, leaving later findpoints results unchecked;
            // fewer kept cells shrink the array below seven.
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
