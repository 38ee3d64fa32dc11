// Replaces part of Apex Path (not the vendor's code): positions, portal cells, portal actions and the
// portal kinds.
using System;
using UnityEngine;
using Apex.PathFinding.MoveCost;

namespace Apex
{
	/// <summary>Something with a world position.</summary>
	public interface IPositioned
	{
		Vector3 position { get; }
	}
}

namespace Apex.WorldGeometry
{
	/// <summary>One end of a portal crossing: the ground point of the cell (its height included).</summary>
	public class PortalCell : IPositioned
	{
		readonly Vector3 _position;
		public PortalCell(Vector3 position) { _position = position; }
		public Vector3 position { get { return _position; } }
	}

	/// <summary>What a unit does to cross a portal. Execute calls callWhenComplete when the unit may go on.</summary>
	public interface IPortalAction
	{
		void Execute(Transform unit, PortalCell from, IPositioned to, Action callWhenComplete);
		int GetActionCost(IPositioned from, IPositioned to, IMoveCost costProvider);
	}

	public enum PortalType
	{
		/// <summary>A two-way link between the cells of both portal bounds.</summary>
		Connector
	}
}
