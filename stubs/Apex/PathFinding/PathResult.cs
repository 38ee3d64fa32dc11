// Replaces part of Apex Path (not the vendor's code): the result of a path request.
using System.Collections.Generic;
using UnityEngine;
using Apex.WorldGeometry;

namespace Apex.PathFinding
{
	public enum PathingStatus
	{
		Complete,
		StartOutsideGrid,
		EndOutsideGrid,
		DestinationBlocked,
		NoRouteExists
	}

	public class PathResult
	{
		public PathingStatus status { get; internal set; }
		/// <summary>The ground points of the cells to walk through, after the start cell, to the destination
		/// cell's centre (empty unless Complete).</summary>
		public Vector3[] path { get; internal set; }
		public int pathCost { get; internal set; }
		/// <summary>The point that was asked for.</summary>
		public Vector3 destination { get; internal set; }

		internal List<PathStep> steps;
	}

	/// <summary>One cell of a path; portal is set when the cell is reached by crossing it from 'from'.</summary>
	internal sealed class PathStep
	{
		public NavCell cell;
		public GridPortalComponent portal;
		public NavCell from;
		public bool done;
	}
}
