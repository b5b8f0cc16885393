/*
 * Builds a close blast two cells in radius whose centre lies beyond the target, on the far side
 * from the attacker. The centre is always returned first, then each of the 18 cells within two
 * steps of it that passes checkaoeloe from either the attacker or the centre and is not the
 * attacker's own cell. irange and baseaoerangetype are not read, and a zero offset between
 * attacker and target returns null.
 */
using UnityEngine;
using Gamelogic.Grids;
using System;

[CreateAssetMenu(fileName = "AoeCloseBlastTwo", menuName = "OnePath/AOE/AoeCloseBlastTwo", order = 4)]
public class aoecloseblast2 : combataoe {
    public override PointyHexPoint[] aoe(combatgridmain thisgrid, int irange, PointyHexPoint attacker, PointyHexPoint target, bool baseaoerangetype) {
        // With attacker equal to target the offset below would be zero and the blast would centre
        // on the attacker, so null is returned instead, and callers must handle a null area.
        if (attacker == target) return null;
        int countrealpoints = 0;
        // At most 19 cells can be stored, the centre plus six at distance one and twelve at
        // distance two, so 20 slots never overflow.
        PointyHexPoint[] results = new PointyHexPoint[20];
        // Moves the centre by the attacker-to-target offset once more; with the target one step
        // East of the attacker the centre lands two steps East, and with the target two steps East
        // it lands four steps East.
        target += target - attacker;

        // The centre is added without any checkaoeloe test; it can never be the attacker's cell,
        // because that would need the zero offset already rejected above.
        results[countrealpoints] = target;
        countrealpoints++;

       //now the two layer ring...
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.NorthEast) || thisgrid.checkaoeloe(target, target + PointyHexPoint.NorthEast)) {
                // The attacker's cell is left out; this only matters when the centre is within two
                // steps of the attacker, which happens when the target is adjacent to it.
                if (target + PointyHexPoint.NorthEast != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.NorthEast;
                    countrealpoints++;
                }
            }
            // Two steps in the same direction give the straight ring-two cell; each direction
            // below is followed by its own double step.
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.NorthEast + PointyHexPoint.NorthEast) || thisgrid.checkaoeloe(target, target + PointyHexPoint.NorthEast + PointyHexPoint.NorthEast)) {
                if (target + PointyHexPoint.NorthEast + PointyHexPoint.NorthEast != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.NorthEast + PointyHexPoint.NorthEast;
                    countrealpoints++;
                }
            }
            // Adding two neighbouring directions, here NorthEast then East, gives the ring-two
            // cell lying between those two spokes, still exactly two steps from the centre.
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.NorthEast + PointyHexPoint.East) || thisgrid.checkaoeloe(target, target + PointyHexPoint.NorthEast + PointyHexPoint.East)) {
                if (target + PointyHexPoint.NorthEast + PointyHexPoint.East != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.NorthEast + PointyHexPoint.East;
                    countrealpoints++;
                }
            }
            // Blocks continue clockwise from NorthEast, so the output order is the centre, then
            // per direction its neighbour, its double step and the in-between cell.
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.East) || thisgrid.checkaoeloe(target, target + PointyHexPoint.East)) {
                if (target + PointyHexPoint.East != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.East;
                    countrealpoints++;
                }
            }
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.East + PointyHexPoint.East) || thisgrid.checkaoeloe(target, target + PointyHexPoint.East + PointyHexPoint.East)) {
                if (target + PointyHexPoint.East + PointyHexPoint.East != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.East + PointyHexPoint.East;
                    countrealpoints++;
                }
            }
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.East + PointyHexPoint.SouthEast) || thisgrid.checkaoeloe(target, target + PointyHexPoint.East + PointyHexPoint.SouthEast)) {
                if (target + PointyHexPoint.East + PointyHexPoint.SouthEast != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.East + PointyHexPoint.SouthEast;
                    countrealpoints++;
                }
            }
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.SouthEast) || thisgrid.checkaoeloe(target, target + PointyHexPoint.SouthEast)) {
                if (target + PointyHexPoint.SouthEast != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.SouthEast;
                    countrealpoints++;
                }
            }
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.SouthEast + PointyHexPoint.SouthEast) || thisgrid.checkaoeloe(target, target + PointyHexPoint.SouthEast + PointyHexPoint.SouthEast)) {
                if (target + PointyHexPoint.SouthEast + PointyHexPoint.SouthEast != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.SouthEast + PointyHexPoint.SouthEast;
                    countrealpoints++;
                }
            }
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.SouthEast + PointyHexPoint.SouthWest) || thisgrid.checkaoeloe(target, target + PointyHexPoint.SouthEast + PointyHexPoint.SouthWest)) {
                if (target + PointyHexPoint.SouthEast + PointyHexPoint.SouthWest != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.SouthEast + PointyHexPoint.SouthWest;
                    countrealpoints++;
                }
            }
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.SouthWest) || thisgrid.checkaoeloe(target, target + PointyHexPoint.SouthWest)) {
                if (target + PointyHexPoint.SouthWest != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.SouthWest;
                    countrealpoints++;
                }
            }
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.SouthWest + PointyHexPoint.SouthWest) || thisgrid.checkaoeloe(target, target + PointyHexPoint.SouthWest + PointyHexPoint.SouthWest)) {
                if (target + PointyHexPoint.SouthWest + PointyHexPoint.SouthWest != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.SouthWest + PointyHexPoint.SouthWest;
                    countrealpoints++;
                }
            }
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.SouthWest + PointyHexPoint.West) || thisgrid.checkaoeloe(target, target + PointyHexPoint.SouthWest + PointyHexPoint.West)) {
                if (target + PointyHexPoint.SouthWest + PointyHexPoint.West != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.SouthWest + PointyHexPoint.West;
                    countrealpoints++;
                }
            }
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.West) || thisgrid.checkaoeloe(target, target + PointyHexPoint.West)) {
                if (target + PointyHexPoint.West != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.West;
                    countrealpoints++;
                }
            }
            // With the target one step East of the attacker, the attacker sits at centre plus West
            // plus West, so this block's inequality test is the one that drops it.
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.West + PointyHexPoint.West) || thisgrid.checkaoeloe(target, target + PointyHexPoint.West + PointyHexPoint.West)) {
                if (target + PointyHexPoint.West + PointyHexPoint.West != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.West + PointyHexPoint.West;
                    countrealpoints++;
                }
            }
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.West + PointyHexPoint.NorthWest) || thisgrid.checkaoeloe(target, target + PointyHexPoint.West + PointyHexPoint.NorthWest)) {
                if (target + PointyHexPoint.West + PointyHexPoint.NorthWest != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.West + PointyHexPoint.NorthWest;
                    countrealpoints++;
                }
            }
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.NorthWest) || thisgrid.checkaoeloe(target, target + PointyHexPoint.NorthWest)) {
                if (target + PointyHexPoint.NorthWest != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.NorthWest;
                    countrealpoints++;
                }
            }
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.NorthWest + PointyHexPoint.NorthWest) || thisgrid.checkaoeloe(target, target + PointyHexPoint.NorthWest + PointyHexPoint.NorthWest)) {
                if (target + PointyHexPoint.NorthWest + PointyHexPoint.NorthWest != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.NorthWest + PointyHexPoint.NorthWest;
                    countrealpoints++;
                }
            }
            // NorthWest then NorthEast closes the twelve-cell outer ring next to the NorthEast
            // double step where the blocks began.
            if (thisgrid.checkaoeloe(attacker, target + PointyHexPoint.NorthWest + PointyHexPoint.NorthEast) || thisgrid.checkaoeloe(target, target + PointyHexPoint.NorthWest + PointyHexPoint.NorthEast)) {
                if (target + PointyHexPoint.NorthWest + PointyHexPoint.NorthEast != attacker) {
                    results[countrealpoints] = target + PointyHexPoint.NorthWest + PointyHexPoint.NorthEast;
                    countrealpoints++;
                }
            }

        // Shrinks the array to the cells actually kept; e.g. if three cells fail both tests, the
        // result has 16 entries.
        Array.Resize(ref results, countrealpoints);
        return results;
    }
}
