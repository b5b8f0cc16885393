using UnityEngine;

/// <summary>
/// Asset that links a grid type to the animation and move type used to enter it.
/// </summary>
[CreateAssetMenu(fileName = "GridTypeMoves", menuName = "OnePath/Values/GridTypeMoves", order = 7)]
public class gridtypemoves : ScriptableObject
{
	public Gridtypes Gridtype;//the grid type of this point along the path
	public int Animation;//the animation that will pop when moving into the grid
	public Movetypes MoveType;//the movement this node requires to move inside


	/// <summary>
	/// Holds the asset that the primary grid type of this path point uses.
	/// </summary>
	public gridtypemoves assettouse;//store the asset that the primary grid type of this path point is using
}
