// Replaces part of Apex Path (not the vendor's code): A* over the grids' cells, with dynamic obstacles
// and portals.
using System.Collections.Generic;
using UnityEngine;
using Apex.WorldGeometry;
using Apex.PathFinding.MoveCost;

namespace Apex.PathFinding
{
	/// <summary>A sampled cell of a grid.</summary>
	internal sealed class NavCell
	{
		public GridComponent grid;
		public int x, z;
		public bool walkable;
		/// <summary>The ground point (centre x/z, sampled height).</summary>
		public Vector3 position;
	}

	/// <summary>
	/// Path finding between grid cells. Cells join their 4 or 8 neighbours on the same grid when the height
	/// difference is at most the grid's maxHeightDiff; a live portal joins the cells under its two bounds
	/// (both ways), costing what its action's GetActionCost says. A step costs 10 per world unit of
	/// horizontal distance. A cell blocked for the unit by a DynamicObstacle is not entered (the start cell
	/// always is). A point belongs to the cell below it: among the grids over its x/z, the walkable cell
	/// with the highest ground at most a quarter cell above the point, else the nearest in height.
	/// </summary>
	public static class PathService
	{
		public static PathResult FindPath(Vector3 from, Vector3 to, Common.AttributeMask attributes, bool allowPortals = true)
		{
			NavWorld w = new NavWorld();
			PathResult r = new PathResult { steps = new List<PathStep>() };
			NavCell start = r.start = w.CellAt(from), goal = w.CellAt(to);
			if (start == null) r.status = PathingStatus.StartOutsideGrid;
			else if (goal == null) r.status = PathingStatus.EndOutsideGrid;
			else if (goal != start && w.Blocked(goal, attributes.value)) r.status = PathingStatus.DestinationBlocked;
			else r.status = w.Search(start, goal, attributes.value, allowPortals, r);
			return r;
		}

		/// <summary>The ground point of the cell a point belongs to.</summary>
		public static bool TryGetCell(Vector3 point, out Vector3 cellPosition)
		{
			NavCell c = new NavWorld().CellAt(point);
			cellPosition = c != null ? c.position : Vector3.zero;
			return c != null;
		}

		/// <summary>The ground points of the walkable cells, not blocked for these attributes, on the grid of
		/// the point's cell within radius (horizontal) of it.</summary>
		public static List<Vector3> CellsAround(Vector3 point, float radius, Common.AttributeMask attributes)
		{
			List<Vector3> list = new List<Vector3>();
			NavWorld w = new NavWorld();
			NavCell c = w.CellAt(point);
			if (c == null) return list;
			int n = (int)System.Math.Ceiling(radius / c.grid.cellSize);
			for (int dx = -n; dx <= n; dx++)
				for (int dz = -n; dz <= n; dz++)
				{
					NavCell o = w.Cell(c.grid, c.x + dx, c.z + dz);
					if (o == null || !o.walkable || w.Blocked(o, attributes.value)) continue;
					Vector3 d = o.position - point;
					if (d.x * d.x + d.z * d.z <= radius * radius) list.Add(o.position);
				}
			return list;
		}

		/// <summary>Whether a cell of an earlier path still has the same ground and is open to the unit.</summary>
		internal static bool StillPassable(NavCell cell, int attributes)
		{
			NavWorld w = new NavWorld();
			if (cell.grid == null || !cell.grid.isLive) return false;
			NavCell now = w.Cell(cell.grid, cell.x, cell.z);
			return now != null && now.walkable && Mathf.Abs(now.position.y - cell.position.y) < 0.05f && !w.Blocked(now, attributes);
		}
	}

	/// <summary>A snapshot of the live grids, obstacles and portals for one request; cells sampled on demand.</summary>
	internal sealed class NavWorld : IMoveCost
	{
		readonly List<GridComponent> _grids = GridComponent.LiveGrids();
		readonly List<GridPortalComponent> _portals = GridPortalComponent.LivePortals();
		readonly List<KeyValuePair<DynamicObstacle, Bounds>> _obstacles = new List<KeyValuePair<DynamicObstacle, Bounds>>();
		readonly Dictionary<long, NavCell> _cells = new Dictionary<long, NavCell>();
		List<NavCell>[] _portalEnds;

		public NavWorld()
		{
			foreach (DynamicObstacle o in DynamicObstacle.LiveObstacles())
			{
				Bounds b;
				if (o.TryGetBounds(out b)) _obstacles.Add(new KeyValuePair<DynamicObstacle, Bounds>(o, b));
			}
		}

		public NavCell Cell(GridComponent g, int x, int z)
		{
			if (x < 0 || z < 0 || x >= g.sizeX || z >= g.sizeZ) return null;
			long key = ((long)g.GetInstanceID() << 32) | (uint)(x * 65536 + z);
			NavCell c;
			if (_cells.TryGetValue(key, out c)) return c;
			c = new NavCell { grid = g, x = x, z = z };
			c.walkable = g.TrySampleCell(x, z, out c.position);
			if (!c.walkable) c.position = g.CellCentre(x, z);
			_cells[key] = c;
			return c;
		}

		public NavCell CellAt(Vector3 p)
		{
			NavCell below = null, nearest = null;
			foreach (GridComponent g in _grids)
			{
				int x, z;
				if (!g.TryGetCellIndex(p, out x, out z)) continue;
				NavCell c = Cell(g, x, z);
				if (!c.walkable) continue;
				if (c.position.y <= p.y + g.cellSize * 0.25f && (below == null || c.position.y > below.position.y)) below = c;
				if (nearest == null || Mathf.Abs(c.position.y - p.y) < Mathf.Abs(nearest.position.y - p.y)) nearest = c;
			}
			return below ?? nearest;
		}

		public bool Blocked(NavCell c, int attributes)
		{
			foreach (KeyValuePair<DynamicObstacle, Bounds> o in _obstacles)
				if (!o.Key.Excepts(attributes) && DynamicObstacle.Covers(o.Value, c.position, c.grid.cellSize)) return true;
			return false;
		}

		public int GetHeuristic(IPositioned from, IPositioned to)
		{
			Vector3 d = to.position - from.position;
			return (int)System.Math.Round(10.0 * System.Math.Sqrt(d.x * d.x + d.z * d.z));
		}

		// The cells under portal i's bounds (end 0 = portalOne, 1 = portalTwo).
		List<NavCell> PortalEnd(int i, int end)
		{
			if (_portalEnds == null) _portalEnds = new List<NavCell>[_portals.Count * 2];
			List<NavCell> list = _portalEnds[i * 2 + end];
			if (list != null) return list;
			Bounds b = end == 0 ? _portals[i].portalOne : _portals[i].portalTwo;
			list = new List<NavCell>();
			NavCell nearest = null;
			float best = float.MaxValue;
			// As Apex, an end belongs to the grid whose height span holds its centre (any grid if none does).
			List<GridComponent> grids = _grids.FindAll(g => b.center.y >= g.transform.position.y - g.lowerBoundary && b.center.y <= g.transform.position.y + g.upperBoundary);
			foreach (GridComponent g in grids.Count > 0 ? grids : _grids)
			{
				float cs = g.cellSize;
				int x0, z0, x1, z1;
				g.TryGetCellIndex(b.min - new Vector3(cs, 0f, cs) * 1.5f, out x0, out z0);
				g.TryGetCellIndex(b.max + new Vector3(cs, 0f, cs) * 1.5f, out x1, out z1);
				for (int x = System.Math.Max(0, x0); x <= System.Math.Min(g.sizeX - 1, x1); x++)
					for (int z = System.Math.Max(0, z0); z <= System.Math.Min(g.sizeZ - 1, z1); z++)
					{
						NavCell c = Cell(g, x, z);
						if (!c.walkable) continue;
						Vector3 p = c.position;
						if (p.x >= b.min.x && p.x <= b.max.x && p.z >= b.min.z && p.z <= b.max.z && p.y >= b.min.y - cs && p.y <= b.max.y + cs)
							list.Add(c);
						float d = Vector3.Distance(p, b.center);
						if (d <= cs * 1.5f && d < best) { best = d; nearest = c; }
					}
			}
			if (list.Count == 0 && nearest != null) list.Add(nearest);
			return _portalEnds[i * 2 + end] = list;
		}

		struct Edge
		{
			public NavCell to;
			public int cost;
			public GridPortalComponent portal;
		}

		IEnumerable<Edge> Neighbours(NavCell c, int attributes, bool allowPortals)
		{
			GridComponent g = c.grid;
			int[] dx = { 1, -1, 0, 0, 1, 1, -1, -1 }, dz = { 0, 0, 1, -1, 1, -1, 1, -1 };
			int n = g.allowDiagonals ? 8 : 4;
			for (int k = 0; k < n; k++)
			{
				NavCell o = Cell(g, c.x + dx[k], c.z + dz[k]);
				if (!Open(c, o, attributes)) continue;
				if (k >= 4 && !(Open(c, Cell(g, c.x + dx[k], c.z), attributes) && Open(c, Cell(g, c.x, c.z + dz[k]), attributes))) continue;
				yield return new Edge { to = o, cost = (int)System.Math.Round(10.0 * g.cellSize * (k >= 4 ? 1.41421356 : 1.0)) };
			}
			if (!allowPortals) yield break;
			for (int i = 0; i < _portals.Count; i++)
				for (int end = 0; end < 2; end++)
				{
					if (!PortalEnd(i, end).Contains(c)) continue;
					foreach (NavCell o in PortalEnd(i, 1 - end))
					{
						if (o == c || Blocked(o, attributes)) continue;
						int cost = _portals[i].action.GetActionCost(new PortalCell(c.position), new PortalCell(o.position), this);
						yield return new Edge { to = o, cost = System.Math.Max(0, cost), portal = _portals[i] };
					}
				}
		}

		bool Open(NavCell from, NavCell to, int attributes)
		{
			return to != null && to.walkable && Mathf.Abs(to.position.y - from.position.y) <= from.grid.maxHeightDiff && !Blocked(to, attributes);
		}

		public PathingStatus Search(NavCell start, NavCell goal, int attributes, bool allowPortals, PathResult result)
		{
			// Portals may cost less than the straight-line estimate, so with portals about it is Dijkstra.
			bool useHeuristic = !allowPortals || _portals.Count == 0;
			Dictionary<NavCell, int> g = new Dictionary<NavCell, int>();
			Dictionary<NavCell, Edge> came = new Dictionary<NavCell, Edge>();
			Dictionary<NavCell, NavCell> parent = new Dictionary<NavCell, NavCell>();
			List<KeyValuePair<NavCell, int>> open = new List<KeyValuePair<NavCell, int>>();
			HashSet<NavCell> closed = new HashSet<NavCell>();
			g[start] = 0;
			open.Add(new KeyValuePair<NavCell, int>(start, 0));
			while (open.Count > 0)
			{
				int bi = 0;
				for (int i = 1; i < open.Count; i++) if (open[i].Value < open[bi].Value) bi = i;
				NavCell c = open[bi].Key;
				open.RemoveAt(bi);
				if (!closed.Add(c)) continue;
				if (c == goal) break;
				foreach (Edge e in Neighbours(c, attributes, allowPortals))
				{
					int cost = g[c] + e.cost, old;
					if (closed.Contains(e.to) || (g.TryGetValue(e.to, out old) && old <= cost)) continue;
					g[e.to] = cost;
					came[e.to] = e;
					parent[e.to] = c;
					int h = useHeuristic ? GetHeuristic(new PortalCell(e.to.position), new PortalCell(goal.position)) : 0;
					open.Add(new KeyValuePair<NavCell, int>(e.to, cost + h));
				}
			}
			if (!closed.Contains(goal)) return PathingStatus.NoRouteExists;
			List<PathStep> steps = result.steps;
			for (NavCell c = goal; c != start; c = parent[c])
				steps.Insert(0, new PathStep { cell = c, portal = came[c].portal, from = parent[c] });
			if (steps.Count == 0) steps.Add(new PathStep { cell = goal });
			return PathingStatus.Complete;
		}
	}
}
