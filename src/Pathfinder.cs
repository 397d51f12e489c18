using System.Collections.Generic;
using UnityEngine;
using TileSystem;

/// <summary>
/// Answers questions about the level's tile grid and finds paths over it with A*, moving to any
/// of the eight neighbours of a cell but never cutting the corner of a solid or empty cell.
/// </summary>
public static class Pathfinder {

	private static TileData GetTile(Vector3 point) {
		TileGrid grid = Object.FindObjectOfType<TileGrid>();
		int row, column;
		if (grid == null || !grid.WorldToCell(point, out row, out column)) {
			return null;
		}
		return grid.GetTile(row, column);
	}

	public static bool IsPointSolid(Vector3 point) {
		TileData tile = GetTile(point);
		return tile != null && tile.solid;
	}

	// A point is passable where a tile lies that is not solid.
	public static bool IsPointPassable(Vector3 point) {
		TileData tile = GetTile(point);
		return tile != null && !tile.solid;
	}

	public static bool GetUserFlag(Vector3 point, int flag) {
		TileData tile = GetTile(point);
		return tile != null && tile.GetUserFlag(flag);
	}

	/// <summary>
	/// Fills path with the centres of the cells from the start's cell to the goal's, both
	/// included, and says whether there is a way.
	/// </summary>
	public static bool FindPath(Vector3 from, Vector3 to, List<Vector3> path) {
		path.Clear();
		TileGrid grid = Object.FindObjectOfType<TileGrid>();
		int startRow, startColumn, goalRow, goalColumn;
		if (grid == null || !grid.WorldToCell(from, out startRow, out startColumn) || !grid.WorldToCell(to, out goalRow, out goalColumn)) {
			return false;
		}
		if (!IsPassable(grid, goalRow, goalColumn)) {
			return false;
		}

		int columns = grid.columns;
		int start = startRow * columns + startColumn;
		int goal = goalRow * columns + goalColumn;
		Dictionary<int, float> costSoFar = new Dictionary<int, float>();
		Dictionary<int, int> cameFrom = new Dictionary<int, int>();
		List<KeyValuePair<int, float>> open = new List<KeyValuePair<int, float>>();
		costSoFar[start] = 0f;
		open.Add(new KeyValuePair<int, float>(start, Estimate(start, goal, columns)));

		while (open.Count > 0) {
			int best = 0;
			for (int i = 1; i < open.Count; i++) {
				if (open[i].Value < open[best].Value) best = i;
			}
			int current = open[best].Key;
			open.RemoveAt(best);
			if (current == goal) {
				for (int cell = goal; ; cell = cameFrom[cell]) {
					path.Insert(0, grid.CellCenter(cell / columns, cell % columns));
					if (cell == start) break;
				}
				return true;
			}
			int row = current / columns, column = current % columns;
			for (int dRow = -1; dRow <= 1; dRow++) {
				for (int dColumn = -1; dColumn <= 1; dColumn++) {
					if (dRow == 0 && dColumn == 0) continue;
					int nextRow = row + dRow, nextColumn = column + dColumn;
					if (!IsPassable(grid, nextRow, nextColumn)) continue;
					// no cutting corners on a diagonal step
					if (dRow != 0 && dColumn != 0 && (!IsPassable(grid, row, nextColumn) || !IsPassable(grid, nextRow, column))) continue;
					int next = nextRow * columns + nextColumn;
					float cost = costSoFar[current] + ((dRow != 0 && dColumn != 0) ? 1.41421356f : 1f);
					float known;
					if (costSoFar.TryGetValue(next, out known) && known <= cost) continue;
					costSoFar[next] = cost;
					cameFrom[next] = current;
					open.Add(new KeyValuePair<int, float>(next, cost + Estimate(next, goal, columns)));
				}
			}
		}
		return false;
	}

	private static bool IsPassable(TileGrid grid, int row, int column) {
		TileData tile = grid.GetTile(row, column);
		return tile != null && !tile.solid;
	}

	// Octile distance between two cells.
	private static float Estimate(int cell, int goal, int columns) {
		int dRow = Mathf.Abs(cell / columns - goal / columns);
		int dColumn = Mathf.Abs(cell % columns - goal % columns);
		return Mathf.Max(dRow, dColumn) + 0.41421356f * Mathf.Min(dRow, dColumn);
	}
}
