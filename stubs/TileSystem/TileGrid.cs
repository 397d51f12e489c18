// Stand-in for the level's tile system: a grid of cells from its origin (the object's position,
// the lower left corner), each empty or a tile that may be solid and carries user flags 1 to 16.
using System;
using UnityEngine;

namespace TileSystem
{
	[Serializable]
	public class TileData
	{
		public bool solid;
		public int userFlags;

		public bool GetUserFlag(int flag) { return (userFlags & (1 << (flag - 1))) != 0; }

		public void SetUserFlag(int flag, bool on)
		{
			if (on) userFlags |= 1 << (flag - 1);
			else userFlags &= ~(1 << (flag - 1));
		}
	}

	public class TileGrid : MonoBehaviour
	{
		public float cellSize = 1f;
		public int columns;
		public int rows;
		[SerializeField] TileData[] tiles = new TileData[0];

		public TileData GetTile(int row, int column)
		{
			if (row < 0 || row >= rows || column < 0 || column >= columns || tiles.Length != rows * columns) return null;
			TileData tile = tiles[row * columns + column];
			return tile;
		}

		public void SetTile(int row, int column, TileData tile)
		{
			if (tiles.Length != rows * columns) Array.Resize(ref tiles, rows * columns);
			tiles[row * columns + column] = tile;
		}

		public bool WorldToCell(Vector3 point, out int row, out int column)
		{
			Vector3 local = point - transform.position;
			column = (int)Math.Floor(local.x / cellSize);
			row = (int)Math.Floor(local.y / cellSize);
			return row >= 0 && row < rows && column >= 0 && column < columns;
		}

		public Vector3 CellCenter(int row, int column)
		{
			return transform.position + new Vector3((column + 0.5f) * cellSize, (row + 0.5f) * cellSize, 0f);
		}
	}
}
