/*
 * Builds a two-cell ring around the attacker: the target first, then each of the 18 cells one or
 * two steps from the attacker that passes checkaoeloe from the attacker and is not the target.
 * Only the attacker is used as the source, and both conditions must hold for a cell to be kept.
 * The attacker's own cell is never included, and irange and baseaoerangetype are ignored.
 */
using UnityEngine;
using Gamelogic.Grids;
using System;

[CreateAssetMenu(fileName = "AoeRingTwo", menuName = "OnePath/AOE/AoeRingTwo", order = 6)]
public class aoering2 : combataoe {
    public override PointyHexPoint[] aoe(combatgridmain thisgrid, int irange, PointyHexPoint attacker, PointyHexPoint target,bool baseaoerangetype) {
        // A target on the attacker's own cell returns null, so callers must allow for no area at
        // all.
        if (attacker == target) return null;
        int countrealpoints = 0;
        // Nineteen cells at most, the target plus eighteen ring cells, fit in the 20 slots; a
        // target inside the ring is skipped there, so the total still cannot exceed nineteen.
        PointyHexPoint[] results = new PointyHexPoint[20];

        // The target is listed first with no checkaoeloe test, even when it lies outside the ring.
        results[countrealpoints] = target; 
        countrealpoints++;

        // The inequality with the target stops a target inside the ring from being listed twice;
        // with the target one step NorthEast, this block skips it and it stays only at index zero.
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.NorthEast) && attacker + PointyHexPoint.NorthEast != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.NorthEast);
            countrealpoints++;
        }
        // Double steps in one direction give the six straight ring-two cells, and sums of
        // neighbouring directions, like NorthEast plus East next, give the six cells between them.
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.NorthEast + PointyHexPoint.NorthEast) && attacker + PointyHexPoint.NorthEast + PointyHexPoint.NorthEast != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.NorthEast + PointyHexPoint.NorthEast);
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.NorthEast + PointyHexPoint.East) && attacker + PointyHexPoint.NorthEast + PointyHexPoint.East != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.NorthEast + PointyHexPoint.East);
            countrealpoints++;
        }
        // Blocks go clockwise from NorthEast, each direction adding its neighbour, its double step
        // and the cell between it and the next direction.
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.East) && attacker + PointyHexPoint.East != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.East);
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.East + PointyHexPoint.East) && attacker + PointyHexPoint.East + PointyHexPoint.East != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.East + PointyHexPoint.East);
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.East + PointyHexPoint.SouthEast) && attacker + PointyHexPoint.East + PointyHexPoint.SouthEast != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.East + PointyHexPoint.SouthEast);
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.SouthEast) && attacker + PointyHexPoint.SouthEast != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.SouthEast);
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.SouthEast + PointyHexPoint.SouthEast) && attacker + PointyHexPoint.SouthEast + PointyHexPoint.SouthEast != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.SouthEast + PointyHexPoint.SouthEast);
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.SouthEast + PointyHexPoint.SouthWest) && attacker + PointyHexPoint.SouthEast + PointyHexPoint.SouthWest != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.SouthEast + PointyHexPoint.SouthWest);
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.SouthWest) && attacker + PointyHexPoint.SouthWest != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.SouthWest);
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.SouthWest + PointyHexPoint.SouthWest) && attacker + PointyHexPoint.SouthWest + PointyHexPoint.SouthWest != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.SouthWest + PointyHexPoint.SouthWest);
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.SouthWest + PointyHexPoint.West) && attacker + PointyHexPoint.SouthWest + PointyHexPoint.West != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.SouthWest + PointyHexPoint.West);
            countrealpoints++;
        }
        // If checkaoeloe fails for a neighbouring cell, only that cell is dropped; the ring-two
        // cells beyond it are still tested on their own.
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.West) && attacker + PointyHexPoint.West != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.West);
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.West + PointyHexPoint.West) && attacker + PointyHexPoint.West + PointyHexPoint.West != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.West + PointyHexPoint.West);
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.West + PointyHexPoint.NorthWest) && attacker + PointyHexPoint.West + PointyHexPoint.NorthWest != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.West + PointyHexPoint.NorthWest);
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.NorthWest) && attacker + PointyHexPoint.NorthWest != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.NorthWest);
            countrealpoints++;
        }
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.NorthWest + PointyHexPoint.NorthWest) && attacker + PointyHexPoint.NorthWest + PointyHexPoint.NorthWest != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.NorthWest + PointyHexPoint.NorthWest);
            countrealpoints++;
        }
        // This last in-between cell closes the outer ring back beside the NorthEast double step.
        if (thisgrid.checkaoeloe(attacker, attacker + PointyHexPoint.NorthWest + PointyHexPoint.NorthEast) && attacker + PointyHexPoint.NorthWest + PointyHexPoint.NorthEast != target) {
            results[countrealpoints] = (attacker + PointyHexPoint.NorthWest + PointyHexPoint.NorthEast);
            countrealpoints++;
        }
        // Trims to the kept count; e.g. with the target three steps away and four ring cells
        // failing, 1 + 14 = 15 entries are returned.
        Array.Resize(ref results, countrealpoints);
        return results;
    }
}
