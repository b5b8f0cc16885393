// Stand-in for Gamelogic Grids: pointy-top hex points in axial coordinates, and a grid behaviour
// whose cells are child objects named "(x, y)" with a colour. TIMCustomEnums.cs declares the
// rest of the library's interfaces; they are not repeated here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Gamelogic
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class VersionAttribute : Attribute
	{
		public VersionAttribute(int major, int minor, int patch) { }
	}
}

namespace Gamelogic.Grids
{
	public interface IGridPoint { }
	public interface ICell { }
	public interface IVectorPoint<TPoint> { }
	public interface ISplicedVectorPoint<TPoint, TBasePoint> { }
	public interface IVectorGrid<TCell, TPoint, TBasePoint> { }
	public interface IMap<TPoint> { }

	public struct PointyHexPoint : IEquatable<PointyHexPoint>
	{
		public readonly int X, Y;
		public PointyHexPoint(int x, int y) { X = x; Y = y; }
		public static readonly PointyHexPoint Zero = new PointyHexPoint(0, 0);
		public static readonly PointyHexPoint East = new PointyHexPoint(1, 0);
		public static readonly PointyHexPoint NorthEast = new PointyHexPoint(0, 1);
		public static readonly PointyHexPoint NorthWest = new PointyHexPoint(-1, 1);
		public static readonly PointyHexPoint West = new PointyHexPoint(-1, 0);
		public static readonly PointyHexPoint SouthWest = new PointyHexPoint(0, -1);
		public static readonly PointyHexPoint SouthEast = new PointyHexPoint(1, -1);
		public static readonly PointyHexPoint[] MainDirections = { East, NorthEast, NorthWest, West, SouthWest, SouthEast };
		public int Magnitude() => (Math.Abs(X) + Math.Abs(Y) + Math.Abs(X + Y)) / 2;
		public int DistanceFrom(PointyHexPoint other) => (this - other).Magnitude();
		public IEnumerable<PointyHexPoint> GetNeighbors() { var me = this; return MainDirections.Select(d => me + d); }
		public static PointyHexPoint operator +(PointyHexPoint a, PointyHexPoint b) => new PointyHexPoint(a.X + b.X, a.Y + b.Y);
		public static PointyHexPoint operator -(PointyHexPoint a, PointyHexPoint b) => new PointyHexPoint(a.X - b.X, a.Y - b.Y);
		public static bool operator ==(PointyHexPoint a, PointyHexPoint b) => a.X == b.X && a.Y == b.Y;
		public static bool operator !=(PointyHexPoint a, PointyHexPoint b) => !(a == b);
		public bool Equals(PointyHexPoint o) => this == o;
		public override bool Equals(object o) => o is PointyHexPoint p && this == p;
		public override int GetHashCode() => X * 7919 + Y;
		public override string ToString() => "(" + X + ", " + Y + ")";
	}

	/// <summary>A grid cell: a child object with a colour.</summary>
	public class GridCell : MonoBehaviour, IColorableCell
	{
		/// <summary>
		/// In this stub, setting Color only stores the value and nothing is redrawn, unlike the
		/// library's sprite and mesh cells, which recolour their renderer.
		/// </summary>
		public Color color = Color.white;
		public Color Color { get => color; set => color = value; }
	}

	/// <summary>Cells keyed by point.</summary>
	public class Grid<TCell, TPoint>
	{
		readonly Dictionary<TPoint, TCell> cells = new Dictionary<TPoint, TCell>();
		public TCell this[TPoint p] { get => cells.TryGetValue(p, out var c) ? c : throw new ArgumentOutOfRangeException("no cell at " + p); set => cells[p] = value; }
		public IEnumerable<TPoint> Points => cells.Keys;
	}

	/// <summary>Builds a hexagon of cells of the given radius at Start, then calls InitGrid.</summary>
	public class GridBehaviour<TPoint> : MonoBehaviour
	{
		public int size = 2;
		public float cellsize = 1;
		public Grid<GridCell, PointyHexPoint> Grid { get; private set; }
		public virtual void InitGrid() { }

		/// <summary>
		/// In this stub, the behaviour builds its own hexagon of child cells in Start. In the
		/// library, a separate grid builder component builds the grid and then calls InitGrid.
		/// </summary>
		void Start()
		{
			Grid = new Grid<GridCell, PointyHexPoint>();
			for (int x = -size; x <= size; x++)
				for (int y = Math.Max(-size, -x - size); y <= Math.Min(size, -x + size); y++)
				{
					var p = new PointyHexPoint(x, y);
					var go = new GameObject(p.ToString());
					go.transform.SetParent(transform, false);
					go.transform.localPosition = new Vector3((x + y * 0.5f) * cellsize, 0, y * cellsize * 0.8660254f);
					Grid[p] = go.AddComponent<GridCell>();
				}
			InitGrid();
		}
	}
}
