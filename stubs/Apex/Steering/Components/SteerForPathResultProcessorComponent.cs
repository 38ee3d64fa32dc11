// Replaces part of Apex Path (not the vendor's code): the base of components that see path results.
using UnityEngine;
using Apex.PathFinding;

namespace Apex.Steering.Components
{
	/// <summary>
	/// Enabled processors on a unit get each path result of its SteerForPathComponent, in component order,
	/// before it is used. Returning false ends the chain (later processors do not see that result).
	/// </summary>
	public abstract class SteerForPathResultProcessorComponent : MonoBehaviour
	{
		public abstract bool HandleResult(PathResult result, SteerForPathComponent steerer);
	}
}
