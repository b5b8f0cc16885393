// Stand-in for the tile-based fog-of-war asset: a manager whose tiles appear a frame after it
// starts, player units that see a radius of tiles, and the callbacks it fires as tiles and
// non-player units become visible, explored or hidden. Tile states are the project's FoWTileState.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FoWTile
{
	public int X, Z;
	public FoWTileState State = FoWTileState.Unknown;
	public bool IsVisible => State == FoWTileState.Visible;
}

public class FoWPlayerUnit : MonoBehaviour
{
	public byte ViewRadiusInTiles = 5;
}

public class FoWNonPlayerUnit : MonoBehaviour { }

public class FoWCallbacks : MonoBehaviour
{
	public Func<int, int, int, int, bool> VisibilityTest;
	public Action<int, int> OnTileBecomesVisible, OnTileBecomesExplored, OnTileBecomesHidden;
	public Action<GameObject> OnNonPlayerUnitBecomesVisible, OnNonPlayerUnitBecomesHidden, OnNonPlayerUnitBecomesExplored;
	public Func<GameObject, GameObject> OnAddGhost;
	public Action<GameObject, GameObject> OnRemoveGhost;
}

public class FoWManager : MonoBehaviour
{
	public float WorldUnitsPerTileSide = 1;
	public Vector3 WorldMin = new Vector3(-32, 0, -32), WorldMax = new Vector3(32, 0, 32);
	[NonSerialized] public FoWTile[,] _tiles;
	[NonSerialized] public int _numTilesX, _numTilesZ;
	[NonSerialized] Dictionary<FoWNonPlayerUnit, FoWTileState> units = new Dictionary<FoWNonPlayerUnit, FoWTileState>();

	IEnumerator Start()
	{
		yield return null;
		_numTilesX = Math.Max(1, Mathf.CeilToInt((WorldMax.x - WorldMin.x) / WorldUnitsPerTileSide));
		_numTilesZ = Math.Max(1, Mathf.CeilToInt((WorldMax.z - WorldMin.z) / WorldUnitsPerTileSide));
		var tiles = new FoWTile[_numTilesX, _numTilesZ];
		for (int x = 0; x < _numTilesX; x++) for (int z = 0; z < _numTilesZ; z++) tiles[x, z] = new FoWTile { X = x, Z = z };
		_tiles = tiles;
		yield return null;
		UpdateViewers(true);
	}

	public void GetTileCoordinatesFromWorldPosition(Vector3 p, out int x, out int z)
	{
		x = Mathf.Clamp(Mathf.FloorToInt((p.x - WorldMin.x) / WorldUnitsPerTileSide), 0, Math.Max(_numTilesX - 1, 0));
		z = Mathf.Clamp(Mathf.FloorToInt((p.z - WorldMin.z) / WorldUnitsPerTileSide), 0, Math.Max(_numTilesZ - 1, 0));
	}

	public FoWTile GetTileFromWorldPosition(Vector3 p)
	{
		if (_tiles == null) return null;
		GetTileCoordinatesFromWorldPosition(p, out int x, out int z);
		return _tiles[x, z];
	}

	/// <summary>Tiles within a player unit's radius that the visibility test allows become visible; visible tiles out of sight become explored.</summary>
	public void UpdateViewers(bool force)
	{
		if (_tiles == null) return;
		var cb = FindObjectOfType<FoWCallbacks>();
		var seen = new HashSet<FoWTile>();
		foreach (var u in FindObjectsOfType<FoWPlayerUnit>())
		{
			GetTileCoordinatesFromWorldPosition(u.transform.position, out int ux, out int uz);
			int r = u.ViewRadiusInTiles;
			for (int x = Math.Max(0, ux - r); x <= Math.Min(_numTilesX - 1, ux + r); x++)
				for (int z = Math.Max(0, uz - r); z <= Math.Min(_numTilesZ - 1, uz + r); z++)
					if ((x - ux) * (x - ux) + (z - uz) * (z - uz) <= r * r && (cb?.VisibilityTest == null || cb.VisibilityTest(ux, uz, x, z)))
						seen.Add(_tiles[x, z]);
		}
		foreach (var t in _tiles)
		{
			if (seen.Contains(t) && t.State != FoWTileState.Visible) { t.State = FoWTileState.Visible; cb?.OnTileBecomesVisible?.Invoke(t.X, t.Z); }
			else if (!seen.Contains(t) && t.State == FoWTileState.Visible) { t.State = FoWTileState.Explored; cb?.OnTileBecomesExplored?.Invoke(t.X, t.Z); }
		}
		foreach (var n in FindObjectsOfType<FoWNonPlayerUnit>())
		{
			var state = GetTileFromWorldPosition(n.transform.position).State;
			if (state == FoWTileState.Unknown) state = FoWTileState.Hidden;
			units.TryGetValue(n, out var was);
			if (state == was) continue;
			units[n] = state;
			if (state == FoWTileState.Visible) cb?.OnNonPlayerUnitBecomesVisible?.Invoke(n.gameObject);
			else if (state == FoWTileState.Explored) cb?.OnNonPlayerUnitBecomesExplored?.Invoke(n.gameObject);
			else cb?.OnNonPlayerUnitBecomesHidden?.Invoke(n.gameObject);
		}
	}
}
