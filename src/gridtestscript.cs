/*
 * Grid behaviour over pointy hex points that colors the origin cell black when the grid is
 * initialized.
 */
using UnityEngine;
using Gamelogic.Grids;

public class gridtestscript : GridBehaviour<PointyHexPoint>
{
	public gridtestscript() {
	}
	public override void InitGrid() {
		Grid[PointyHexPoint.Zero].Color = Color.black;
	}
}
