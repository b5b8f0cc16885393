/*
 * Gathers shared enumerations for AI actions, forced movement, fog-of-war tiles, weapon styles and
 * hit sides, attack reactions, gear and item slots, damage types, character classes and tweening.
 * It also declares interfaces for clocks, generators, grids, grid-to-world maps and shortest-path
 * search under the Gamelogic names. Only enumerations with explicit numbers keep fixed values; the
 * rest number members by position from 0, so a default field holds the first member and inserting
 * a member shifts every later number. The interfaces declare contracts only; nothing here
 * implements them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Attack is 0 and therefore the default value.
/// </summary>
public enum aiactions {
	Attack,
	Search,
	Flee,
	Move
}

/// <summary>
/// None is first, so the default means no forced move. Flee here is a separate member from
/// aiactions.Flee with a different number: 4 here and 2 there.
/// </summary>
public enum ForcedMoveTypes{
	None,
	Push,
	Pull,
	Taunt,
	Flee

}


/// <summary>
/// Byte-backed, so each tile state takes one byte. Unknown is 0, which is what a new array or a
/// default field holds; the rest rise through Hidden 1 and Explored 2 to Visible 3.
/// </summary>
public enum FoWTileState: byte
{
	Unknown = 0,
	Hidden = 1,
	Explored = 2,
	Visible = 3
}

/// <summary>
/// Default is 0 and None is 8, so a default field reads Default, not None.
/// </summary>
public enum WeaponStyles{
	Default,
	WeaponAndShield,
	DualWeapons,
	TwoHandedSwing,
	Spear,
	Pyromancy,
	Cryromancy,
	BowArrow,
	None
}

/// <summary>
/// Runs from Default (0) to Unarmed (5); an unset field reads Default.
/// </summary>
public enum AttackHitTypes{
	Default,
	RightHand,
	LeftHand,				
	TwoHand,
	Shield,
	Unarmed			
}
/// <summary>
/// Reactions come in reaction and particle pairs for primary, secondary and boon. The trailing
/// comma after BoonParticle is legal C# and adds no member.
/// </summary>
public enum AttackReactions{
	None,
	
	ParticleProjectile,
	ParticleBomb,
	
	PrimaryReaction,
	PrimaryParticle,
	
	SecondaryReaction,
	SecondaryParticle,
	
	BoonReaction,
	BoonParticle,
}

/// <summary>
/// Initial is 0, Late 1 and Destination 2, following declaration order.
/// </summary>
public enum AnimationMatchStages{
	Initial,
	Late,
	Destination			
}

/// <summary>
/// Used by wargear.thiswargeartype; OneHanded is 0, so a new wargear asset starts as OneHanded.
/// </summary>
public enum wargeartypes{
	OneHanded,
	TwoHanded,
	Shield,
	Bow,
	ArrowQuiver
}

/// <summary>
/// EitherHand is its own value (3), not a combination of Lefthand and Righthand, because this is
/// not a flags enum.
/// </summary>
public enum equipmentslots {
	Lefthand,
	Righthand,
	Back,
	EitherHand,
	None
}

/// <summary>
/// Used by wargear.thisequipmenttype; Warrior is 0 and the default, while Any, Unarmed and NA are
/// separate later values.
/// </summary>
public enum equipmenttype{
	Warrior,
	Archer,
	Mage,
	Any,
	Unarmed,
	NA,
	Melee = Warrior
}

/// <summary>
/// The order differs from EquipmentSlotType, so the same number names unrelated members: 1 is
/// shield here but shoulders there, and 6 is pants here but ring there. Convert between the two by
/// name, not by cast.
/// </summary>
public enum ItemType {weapon, shield, ring, amulet, helmet, chest, pants, belt,shoulders, gloves, boots, consumable}
/// <summary>
/// consumable at 11 is the only member that shares both name and number with ItemType.
/// </summary>
public enum EquipmentSlotType {head, shoulders, chest, belt, legs, boots, ring, amulet, weapon, offhand, gloves, consumable}

#region TIMWeaponTypes
/// <summary>
/// Used by wargear.thisweapontype; Default is 0, so an unset wargear has the Default weapon type.
/// </summary>
public enum WeaponTypes{
	Default,
	Slash,
	Pierce,
	Bash,
	Flame,
	Necrotic,
	Frost
}
#endregion TIMWeaponTypes
#region TIMcclass
/// <summary>
/// Sixteen classes numbered by position, from Fighter (0) to Wizard (15); adding one mid-list
/// renumbers every class after it.
/// </summary>
public enum cclass{
	Fighter,
	Grenadier,
	Paladin,
	Warmage,
	Rogue,
	Ranger,
	Zealot,
	Sorcerer,
	Berserker,
	Seeker,
	Guardian,
	Druid,
	PhaseBlade,
	VoidSniper,
	Wyrden,
	Wizard,
	Warrior
}
#endregion TIMcclass

/// <summary>
/// Byte-backed, with Down 0, Flat 1 and Up 2, so a default value is Down, not Flat.
/// </summary>
public enum DemoTileType : byte {
	Down,
	Flat,
	Up
}

#region OPus/iTween
/// <summary>
/// Type of FSM action.
/// </summary>
public enum iTweenFSMType  {
	/// <summary>
	/// all is 0, so a default field selects all.
	/// </summary>
	all,
	move,
	rotate,
	scale,
	shake,
	position,
	value,
	look
}
#endregion /iTweenFSM

namespace AnimationOrTween {
	/// <summary>
	/// Explicit signed values: Reverse -1, Toggle 0 and Forward 1. The default is Toggle, and
	/// negating Forward's integer value gives Reverse's.
	/// </summary>
	public enum Direction {
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}

	/// <summary>
	/// Uses the same -1, 0, 1 pattern as Direction, with DoNotDisable at 0 as the default.
	/// </summary>
	public enum DisableCondition {
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}

	/// <summary>
	/// DoNothing is 0 and the default.
	/// </summary>
	public enum EnableCondition {
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2
	}

	/// <summary>
	/// Each base event is followed by its True and False variants where they exist; OnClick is 0
	/// and the default.
	/// </summary>
	public enum Trigger {
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse
	}
}

#region Forward References
namespace Gamelogic{
	#region IClockListener
	/// <summary>
	/// Defines the contract for listening to changes to the clock object.
	/// </summary>
	public interface IClockListener {
		/// <summary>
		/// Takes whole seconds as an int, so listeners receive no fractional time.
		/// </summary>
		void OnSecondsChanged(int seconds);
		/// <summary>
		/// Separate from OnSecondsChanged, so a listener must implement both even if it handles
		/// only one.
		/// </summary>
		void OnTimeOut();
	}
	#endregion IClockListener
}

namespace Gamelogic {
	#region IGenerator
	/// <summary>
	/// Defines the most general contract for a generator.
	/// </summary>
	[Version(1, 2, 0)]
	public interface IGenerator
	{
		/// <summary>
		/// Gets the next element to be generated.
		/// </summary>
		///	<returns>The next element of the generator.</returns>
		object Next();
	}
	#endregion IGenerator
	#region IGenerator<T>
	/// <summary>
	/// Defines the most general contract for a generator of objects of type <typeparamref name="T"/>.
	/// </summary>
	/// <typeparam name="T">The type of object this type generates.</typeparam>
	[Version(1, 2, 0)]
	public interface IGenerator<out T> : IGenerator
	{
		/// <summary>
		/// Gets the next element to be generated.
		/// </summary>
		///	<returns>The next element of the generator.</returns>
		new T Next();
	}
	#endregion IGenerator<T>
}

namespace Gamelogic.Grids {
	#region IGridPoint<TPoint>
	/// <summary>
	/// Represents an immutable object that can be used as a grid point.
	/// </summary>
	/// <typeparam name="TPoint">The concrete type of the grid point.</typeparam>
	public interface IGridPoint<TPoint> : IGridPoint, IEquatable<TPoint>
		where TPoint: IGridPoint<TPoint>
	{
		/// <summary>
		/// Returns the topological distance between this grid point and a given other grid point.
		/// </summary>
		/// <param name="other">The point to calculate the distance to.</param>
		/// <returns>The topological distance to the <paramref name="other"/>.</returns>
		int DistanceFrom(TPoint other);
		
		/// <summary>
		/// Get-only, like every member of this interface, so point types can stay unchanged after
		/// creation.
		/// </summary>
		int SpliceIndex { get; }
		
		/// <summary>
		/// Required of every point type, alongside DistanceFrom and IEquatable equality.
		/// </summary>
		int SpliceCount { get; }
	}
	#endregion IGridPoint<TPoint>
}

namespace Gamelogic.Grids {
	#region IGridSpace<TPoint>
	/// <summary>
	/// Represents a grid space, i.e. a set of grid points.
	/// </summary>
	/// <typeparam name="TPoint">The type of points in this space.</typeparam>
	public interface IGridSpace<TPoint> : IEnumerable<TPoint>
		where TPoint : IGridPoint<TPoint>
	{

		/// <summary>
		/// Returns <c>true</c> if the point is in the grid space, otherwise <c>false</c>.
		/// </summary>
		/// <param name="point">The point to check.</param>
		/// <returns><c>true</c> if the point is in the grid space, otherwise <c>false</c>.</returns>
		bool Contains(TPoint point);
	}
	#endregion IGridSpace<TPoint>
}

namespace Gamelogic.Grids {
	#region IGrid<TPoint>
	/// <summary>
	/// Generic interface to grids, where the cells are objects.
	/// </summary>
	/// <typeparam name="TPoint">
	/// The type of underlying points to use for the grid.
	/// </typeparam>
	public interface IGrid<TPoint> : IGridSpace<TPoint>
		where TPoint: IGridPoint<TPoint>
	{
		/// <summary>
		/// Gets or sets the cell at the given point.
		/// </summary>
		/// <param name="point">The point to get or set the value at.</param>
		/// <returns>The cell at the specified point.</returns>
		object this[TPoint point] { get; set; }
		/// <summary>
		/// Gets the neighbors of a given point in the grid.
		/// </summary>
		/// <param name="point">The point to get the neighbors for.</param>
		/// <returns>The sequence of all the neighbors of a given point.</returns>
		IEnumerable<TPoint> GetAllNeighbors(TPoint point);
			
		/// <summary>
		/// Given any grid it returns an empty grid of the same type of grid.
		/// </summary>
		/// <returns>An empty generic grid.</returns>
		IGrid<TNewCell, TPoint> CloneStructure<TNewCell>();

		/// <summary>
		/// Gets the points inside all <i>n</i>-large sets of the grid.
		/// </summary>
		/// <param name="n">The size of the large sets to iterate over.</param>
		/// <returns>A sequence of points.</returns>
		IEnumerable<TPoint> GetLargeSet(int n);
					
		/// <summary>
		/// Gets an enumerable list of all points that may need to retain a cell.
		/// </summary>
		/// <returns>An enumeration of all points that may need to retain a cell.</returns>
		IEnumerable<TPoint> GetStoragePoints();
					
		
		/// <summary>
		/// Gets all cell values, ordered by the grid's natural order.
		/// </summary>
		IEnumerable Values { get; }
	}
	#endregion IGrid<TPoint>
}


namespace Gamelogic.Grids {
	#region IGrid<TCell, TPoint>
	/// <summary>
	/// A generic interface for grids parameterized on the cell type and point type.
	/// </summary>
	/// <typeparam name="TCell">The type of cells to store.</typeparam>
	/// <typeparam name="TPoint">The type of point to use.</typeparam>
	public interface IGrid<TCell, TPoint>: IGrid<TPoint>
		where TPoint : IGridPoint<TPoint>
	{
		/// <summary>
		/// Gets or sets the cell at the given point.
		/// </summary>
		/// <param name="point">The point to get or set the value at.</param>
		/// <returns>The cell at the specified point.</returns>
		new TCell this[TPoint point] { get; set; }

		/// <summary>
		/// Gets all cell values, ordered by the grid's natural order.
		/// </summary>
		new IEnumerable<TCell> Values { get; }
	}
	#endregion IGrid<TCell, TPoint>
}

namespace Gamelogic.Grids {
	#region IEvenGrid<TCell, TPoint, TBasePoint>
	/// <summary>
	/// Represents a grid that is locally even and can therefore be spliced.
	/// </summary>
	/// <typeparam name="TCell">The type of cells to store.</typeparam>
	/// <typeparam name="TPoint">The type of vector points to use.</typeparam>
	/// <typeparam name="TBasePoint">The base type of stored grid points.</typeparam>
	public interface IEvenGrid<TCell, TPoint, TBasePoint> : 
		IVectorGrid<TCell, TPoint,TBasePoint>
		where TPoint: ISplicedVectorPoint<TPoint, TBasePoint>, IGridPoint<TPoint>
		where TBasePoint: IVectorPoint<TBasePoint>, IGridPoint<TBasePoint>
	{
		
		#region Methods
		/// <summary>
		/// Gets the neighboring points from which all neighbor points can be calculated from.
		/// </summary>
		/// <returns>An enumeration of point that can be added to each point in a grid to obtain all other possible neighbors.</returns>
		IEnumerable<TPoint> GetPrincipleNeighborDirections();
		#endregion Methods
	}
	#endregion IEvenGrid<TCell, TPoint, TBasePoint>
}

namespace Gamelogic.Grids {
	/// <summary>
	/// Declares one method, __UpdatePresentation, which takes a bool forceUpdate; implementers must
	/// provide that exact public signature.
	/// </summary>
	public interface IGLScriptableObject
	{
		void __UpdatePresentation(bool forceUpdate);
	}
}

#region IShortestPath<State, Action>
	/// <summary>
	/// An interface to controls the flow of the A* algorithm.
	/// </summary>
	/// <typeparam name="State">The node type.</typeparam>
	/// <typeparam name="Action">
	/// The type of action that moves from one node to another.</typeparam>
public interface IShortestPath<State, Action>
{
	/// <summary>
	/// The heuristic value when going from one node to the next, not taking any constraints into account.
	/// </summary>
	/// <param name="fromLocation">The source node.</param>
	/// <param name="toLocation">The destination node.</param>
	/// <returns>The heuristic distance.</returns>
	float Heuristic(State fromLocation, State toLocation);
	/// <summary>
	/// Expands a state to reachable states.
	/// </summary>
	/// <param name="position">The state to expand.</param>
	/// <returns>A List of actions that can be applied to the state.</returns>
	List<Action> Expand(State position);
	
	/// <summary>
	/// The cost of going from one state to the next, after constraints have been taken into account.
	/// </summary>
	/// <param name="fromLocation">The source node.</param>
	/// <param name="action">
	/// The action that takes the source node to the destination node.</param>
	/// <returns>The cost.</returns>
	float ActualCost(State fromLocation, Action action);
	
	/// <summary>
	/// Applies an action to a state to get the new state.
	/// </summary>
	/// <param name="location">The state.</param>
	/// <param name="action">The action.</param>
	/// <returns>The new state.</returns>
	State ApplyAction(State location, Action action);
}
#endregion

namespace Gamelogic.Grids {
	#region IColorableCell
	/// <summary>
	/// Represents a cell that can be colored.
	/// </summary>
	public interface IColorableCell : ICell
	{
		/// <summary>
		/// Gets or sets the color of the cell.
		/// </summary>
		Color Color { get; set; }
	}
	#endregion IColorableCell
}

namespace Gamelogic.Grids {
	#region IEdge<TPoint>
	/// <summary>
	/// Unlike the grid interfaces here, TPoint has no IGridPoint constraint, so any type can be
	/// used.
	/// </summary>
	public interface IEdge<TPoint>
	{
		/// <summary>
		/// Returns an IEnumerable, which may be evaluated lazily, so callers that need a fixed list
		/// should copy it.
		/// </summary>
		IEnumerable<TPoint> GetEdgeFaces();
	}
	#endregion IEdge<TPoint>
}

#region IGridToWorldMap<TPoint>
namespace Gamelogic.Grids {
	/// <summary>
	/// Represents a mapping of grid point to world points.
	/// </summary>
	/// <typeparam name="TPoint">The point type.</typeparam>
	public interface IGridToWorldMap<TPoint> where TPoint : IGridPoint<TPoint>
	{
		/// <summary>
		/// Gets the world point at which the grid point should be displayed.
		/// </summary>
		/// <param name="point">The grid point.</param>
		/// <returns>The world point.</returns>
		Vector2 this[TPoint point] { get; }
	}
}
#endregion

namespace Gamelogic.Grids {
	#region  IMap3D<TPoint>
	/// <summary>
	/// Represents a mapping between grid points, and points in three dimensional space.
	/// </summary>
	/// <typeparam name="TPoint">The type of point on the grid.</typeparam>
	public interface IMap3D<TPoint> where TPoint: IGridPoint<TPoint> 
	{
		/// <summary>
		/// Returns the 3d point corresponding to the given grid point.
		/// </summary>
		/// <param name="point">The point to map.</param>
		/// <returns>The mapped point.</returns>
		Vector3 this[TPoint point] { get; }
		
		/// <summary>
		/// Gets the nearest grid point for a 3d point.
		/// </summary>
		/// <param name="point">The point to map.</param>
		/// <returns>The grid point under the point <paramref name="point"/>.</returns>
		TPoint this[Vector3 point] { get; }
		
		/// <summary>
		/// Returns a <see cref="IMap&lt;TPoint&gt;"/> corresponding to this <see cref="IMap3D&lt;TPoint&gt;"/>.
		/// </summary>
		IMap<TPoint> To2D();
	}
	#endregion IMap3D<TPoint>
}
#endregion Forward References
