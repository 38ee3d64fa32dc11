using Apex.PathFinding;
using Apex.Steering.Components;

namespace Apex.Steering.Components
{
	public class SteerForPathInTheMiddle : SteerForPathResultProcessorComponent
	{
		/// <summary>
		/// Handles the specified result.
		/// </summary>
		/// <param name="result">The result.</param>
		/// <param name="steerer">The steerer.</param>
		/// <returns><c>true</c> if the process of the pathfinding request should continue, <c>false</c> otherwise..</returns>
		public override bool HandleResult(PathResult result, SteerForPathComponent steerer)
		{
			// Returning false stops further processing of every path result.
			return false;
		}
	}
}
