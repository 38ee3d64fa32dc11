/*
 * Moves a unit to the portal destination in one step and completes the action at once.
 */
using Apex.Services;

namespace Apex.WorldGeometry
{
	using System;
	using UnityEngine;

	/// <summary>
	/// Moves  the ai unit immediatly (next frame even) to the end location.
	/// </summary>
	[ApexComponent("Game World")]
	[UnityEngine.AddComponentMenu("Apex/Navigation/Portals/Action Teleport")]
	public class PortalActionTeleportComponent :  MonoBehaviour, IPortalAction
	{
		public void Execute(Transform unit, PortalCell from, IPositioned to, Action callWhenComplete)
		{
			var sampler = GameServices.heightStrategy.heightSampler;
			float fromY;
			if (!sampler.TrySampleHeight(unit.position, out fromY))
			{
				fromY = to.position.y;
			}

			// The unit keeps its height above the ground: ground 2, unit 2.5, destination 5 gives
			// 5.5. If no height is sampled, dY is 0.
			var dY = to.position.y - fromY;

			unit.position = new Vector3(to.position.x, unit.position.y + dY, to.position.z);
			callWhenComplete();
		}

		public int GetActionCost(IPositioned from, IPositioned to, Apex.PathFinding.MoveCost.IMoveCost costProvider)
		{
			return 0;
		}
	}
}
