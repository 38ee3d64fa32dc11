namespace Apex.WorldGeometry
{
	using System;
	using UnityEngine;
	using Apex.PathFinding.MoveCost;
	using Apex.Services;

	/// <summary>
	/// Completes the portal action immediately without moving the unit. Use this when adding through prefabs.
	/// </summary>
	[ApexComponent("Game World")]
	[UnityEngine.AddComponentMenu("Apex/Navigation/Portals/Action None")]
	public class PortalActionNoneComponent :  MonoBehaviour, IPortalAction
	{
		public void Execute(Transform unit, PortalCell from, IPositioned to, Action callWhenComplete)
		{
			// Completes synchronously, so the unit continues in the same call.
			callWhenComplete();
		}

		public int GetActionCost(IPositioned from, IPositioned to, IMoveCost costProvider)
		{
			// Costs the same as the heuristic estimate between both ends.
			return costProvider.GetHeuristic(from, to);
		}

	}
}
