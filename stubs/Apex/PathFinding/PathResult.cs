// Replaces part of Apex Path (not the vendor's code): the result of a path request.
using System.Collections.Generic;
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

		internal List<PathStep> steps;
		/// <summary>The cell the path starts from (set when the start lies on a grid).</summary>
		internal NavCell start;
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
