// Replaces part of Apex Path (not the vendor's code): portals made at run time between two areas of the
// grids, crossed by running an IPortalAction.
using System.Collections.Generic;
using UnityEngine;

namespace Apex.WorldGeometry
{
	/// <summary>
	/// A link between the cells under portalOne and those under portalTwo (each end on the grids whose height
	/// span, lowerBoundary below to upperBoundary above, holds its centre, or on any grid if none does; a cell
	/// is under a portal's bounds when its centre lies inside them in x/z and its ground within a cell of their
	/// height; if none is, the walkable cell nearest to the bounds' centre within one and a half cells). A unit
	/// whose path crosses it runs the action. Destroying the component removes the link.
	/// </summary>
	public class GridPortalComponent : MonoBehaviour
	{
		[SerializeField] Bounds _portalOne;
		[SerializeField] Bounds _portalTwo;
		[SerializeField] Component _action;

		public Bounds portalOne { get { return _portalOne; } }
		public Bounds portalTwo { get { return _portalTwo; } }
		public IPortalAction action { get { return _action != null ? _action as IPortalAction : null; } }

		/// <summary>Adds a portal to host between the two bounds; its action is the TAction component on host
		/// (added when host has none).</summary>
		public static GridPortalComponent Create<TAction>(GameObject host, PortalType type, Bounds portalOne, Bounds portalTwo, string name, out TAction action)
			where TAction : Component, IPortalAction
		{
			action = host.GetComponent<TAction>();
			if (action == null) action = host.AddComponent<TAction>();
			GridPortalComponent p = host.AddComponent<GridPortalComponent>();
			p._portalOne = portalOne;
			p._portalTwo = portalTwo;
			p._action = action;
			return p;
		}

		internal bool isLive { get { return this != null && enabled && gameObject.activeInHierarchy && action != null; } }

		internal static List<GridPortalComponent> LivePortals()
		{
			List<GridPortalComponent> list = new List<GridPortalComponent>();
			foreach (GridPortalComponent p in FindObjectsOfType<GridPortalComponent>()) if (p.isLive) list.Add(p);
			return list;
		}
	}
}
