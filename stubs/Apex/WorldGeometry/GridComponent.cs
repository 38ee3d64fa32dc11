// Replaces part of Apex Path (not the vendor's code): a walkable grid of cells over an area.
using System.Collections.Generic;
using UnityEngine;
using Apex.Units;

namespace Apex.WorldGeometry
{
	/// <summary>
	/// A grid of sizeX by sizeZ square cells of cellSize, centred on the transform (axis-aligned, rotation
	/// ignored). A cell is walkable where a ray cast down through its centre, from upperBoundary above the
	/// grid down to lowerBoundary below it, hits a solid collider (triggers and units' colliders are skipped)
	/// on walkableLayers; the hit point is the cell's ground. Cells are sampled when a path is asked for, so
	/// moved blocks and moved grids count at once. The grid takes part while enabled and its object active.
	/// </summary>
	[AddComponentMenu("Apex/Navigation/Basics/Grid")]
	public class GridComponent : MonoBehaviour
	{
		public int sizeX = 10;
		public int sizeZ = 10;
		public float cellSize = 1f;
		public float upperBoundary = 1f;
		public float lowerBoundary = 1f;
		/// <summary>The largest height difference between neighbouring cells that a unit steps over.</summary>
		public float maxHeightDiff = 0.5f;
		/// <summary>Diagonal moves (never cutting a corner of an unwalkable or blocked cell).</summary>
		public bool allowDiagonals = true;
		public LayerMask walkableLayers = -1;

		/// <summary>The centre of cell (x, z) at the grid's height.</summary>
		public Vector3 CellCentre(int x, int z)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (x + 0.5f - sizeX * 0.5f) * cellSize, p.y, p.z + (z + 0.5f - sizeZ * 0.5f) * cellSize);
		}

		/// <summary>The cell whose square holds the point's x/z; false outside the grid.</summary>
		public bool TryGetCellIndex(Vector3 point, out int x, out int z)
		{
			Vector3 p = transform.position;
			x = (int)System.Math.Floor((point.x - p.x) / cellSize + sizeX * 0.5f);
			z = (int)System.Math.Floor((point.z - p.z) / cellSize + sizeZ * 0.5f);
			return x >= 0 && z >= 0 && x < sizeX && z < sizeZ;
		}

		/// <summary>Casts the cell's ray; true with its ground point when the cell is walkable.</summary>
		public bool TrySampleCell(int x, int z, out Vector3 ground)
		{
			Vector3 origin = CellCentre(x, z) + Vector3.up * upperBoundary;
			return ProbeGround(origin, upperBoundary + lowerBoundary, walkableLayers, out ground);
		}

		internal bool isLive { get { return this != null && enabled && gameObject.activeInHierarchy; } }

		/// <summary>The nearest solid collider below origin within maxDistance that is not part of a unit.</summary>
		internal static bool ProbeGround(Vector3 origin, float maxDistance, int layers, out Vector3 point)
		{
			// RaycastAll gives the hits nearest first.
			foreach (RaycastHit h in Physics.RaycastAll(origin, Vector3.down, maxDistance, layers))
			{
				Collider c = h.collider;
				if (c == null || c.isTrigger || c.GetComponentInParent<UnitComponent>() != null) continue;
				point = h.point;
				return true;
			}
			point = Vector3.zero;
			return false;
		}

		internal static List<GridComponent> LiveGrids()
		{
			List<GridComponent> list = new List<GridComponent>();
			foreach (GridComponent g in FindObjectsOfType<GridComponent>()) if (g.isLive) list.Add(g);
			return list;
		}
	}
}
