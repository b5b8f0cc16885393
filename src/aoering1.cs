/*
 * Builds a ring around the attacker: the target cell first, then each neighbour of the attacker
 * that passes checkaoeloe from the attacker, skipping the target so it is not listed twice.
 * Returns null when attacker and target share a cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Gamelogic.Grids;
using System.Linq;
using System;

[CreateAssetMenu(fileName = "AoeRingOne", menuName = "OnePath/AOE/AoeRingOne", order = 5)]
public class aoering1 : combataoe {
    public override PointyHexPoint[] aoe(combatgridmain thisgrid, int irange, PointyHexPoint attacker, PointyHexPoint target, bool baseaoerangetype) {
        if (attacker == target) return null;
        PointyHexPoint[] results = new PointyHexPoint[20];

        // The target is kept even when it is not next to the attacker, with no checkaoeloe test.
        results[0] = target;
        PointyHexPoint[] neighbours = attacker.GetNeighbors().ToArray();
        int s = 0, countrealpoints = 1;
        for (; s < neighbours.Length; s++) {
            if (neighbours[s] == target || !thisgrid.checkaoeloe(attacker, neighbours[s])) continue;
            results[countrealpoints] = neighbours[s];
            countrealpoints++;
        }
        Array.Resize(ref results, countrealpoints);
        return results;
    }
}
