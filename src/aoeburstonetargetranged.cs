/*
 * Builds a burst around the target: the target cell plus each of its six neighbours that passes
 * checkaoeloe from the target. The attacker's position, irange and baseaoerangetype are not read,
 * so the burst is the same from any attacker, and unlike the ring shapes this never returns null.
 */
using UnityEngine;
using Gamelogic.Grids;
using System;

[CreateAssetMenu(fileName = "AoeRangedBurstOne", menuName = "OnePath/AOE/AoeRangedBurstOne", order = 10)]
public class aoeburstonetargetranged : combataoe {
    public override PointyHexPoint[] aoe(combatgridmain thisgrid, int irange, PointyHexPoint attacker, PointyHexPoint target,bool baseaoerangetype) {
        int countrealpoints = 0;
        // Seven cells at most are stored, so the 20 slots never overflow.
        PointyHexPoint[] results = new PointyHexPoint[20];

        // The target goes in first with no checkaoeloe test.
        results[countrealpoints] = target;
        countrealpoints++;

        if (thisgrid.checkaoeloe(target, target + PointyHexPoint.NorthEast)) {
            results[countrealpoints] = target + PointyHexPoint.NorthEast;
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(target, target + PointyHexPoint.East)) {
            results[countrealpoints] = target + PointyHexPoint.East;
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(target, target + PointyHexPoint.SouthEast)) {
            results[countrealpoints] = target + PointyHexPoint.SouthEast;
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(target, target + PointyHexPoint.SouthWest)) {
            results[countrealpoints] = target + PointyHexPoint.SouthWest;
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(target, target + PointyHexPoint.West)) {
            results[countrealpoints] = target + PointyHexPoint.West;
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(target, target + PointyHexPoint.NorthWest)) {
            results[countrealpoints] = target + PointyHexPoint.NorthWest;
            countrealpoints++;
        }

        // Trims to the kept count; e.g. with two neighbours failing the check, five cells are
        // returned.
        Array.Resize(ref results, countrealpoints);
        return results;
    }
}
