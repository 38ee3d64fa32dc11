// Replaces part of Apex Path (not the vendor's code): follows a path over the grids, crossing portals.
using System.Collections.Generic;
using UnityEngine;
using Apex.PathFinding;
using Apex.Units;
using Apex.WorldGeometry;

namespace Apex.Steering.Components
{
	/// <summary>
	/// Holds the unit's path and moves it along (driven by its SteerableUnitComponent, at that component's
	/// speed). The unit keeps the height above the ground that it had when the path began. Before entering
	/// each cell it checks the cell is still open to it and plans anew if not (stopping if no path is left).
	/// On reaching a portal it runs the portal's action, sets _isPortaling and waits; when the action calls
	/// back (only the first call counts, and none after the unit was stopped) it goes on from the far side.
	/// An order given while a portal runs is planned when it calls back, from where the unit then is.
	/// Disabled, it finds no paths and drops the one it had.
	/// </summary>
	[AddComponentMenu("Apex/Navigation/Steering/Steer for Path")]
	[RequireComponent(typeof(SteerableUnitComponent))]
	public class SteerForPathComponent : MonoBehaviour
	{
		/// <summary>True from the start of a portal's action until it calls back.</summary>
		public bool _isPortaling;

		List<PathStep> _steps;
		int _index;
		Vector3 _destination;
		bool _allowPortals = true;
		float _heightOffset;
		int _token;
		bool _hasPending, _pendingPortals;
		Vector3 _pending;

		public bool IsStopped { get { return _steps == null && !_isPortaling; } }
		/// <summary>Where the current path leads, if there is one.</summary>
		public Vector3? destination { get { return _steps != null ? _destination : (Vector3?)null; } }

		int attributes
		{
			get { UnitComponent u = GetComponent<UnitComponent>(); return u != null ? u.attributes.value : 0; }
		}

		/// <summary>Plans a path to the destination's cell (with portals or without) and follows it; a request
		/// that finds no path leaves the unit as it was and returns false.</summary>
		public bool MoveTo(Vector3 destination, bool allowPortals = true)
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			if (_isPortaling)
			{
				// Planned when the portal's action calls back, from where the unit then is.
				_hasPending = true;
				_pending = destination;
				_pendingPortals = allowPortals;
				return true;
			}
			PathResult r = PathService.FindPath(transform.position, destination, attributes, allowPortals);
			foreach (SteerForPathResultProcessorComponent p in GetComponents<SteerForPathResultProcessorComponent>())
				if (p.enabled && !p.HandleResult(r, this)) break;
			if (r.status != PathingStatus.Complete) return false;
			_heightOffset = System.Math.Max(0f, transform.position.y - r.start.position.y);
			_steps = r.steps;
			_index = 0;
			_destination = destination;
			_allowPortals = allowPortals;
			_isPortaling = false;
			_token++;
			return true;
		}

		/// <summary>Drops the path; a portal action still running will not resume it.</summary>
		public void Stop()
		{
			_steps = null;
			_isPortaling = false;
			_hasPending = false;
			_token++;
		}

		/// <summary>Plans the current path again from where the unit is (not while a portal runs).</summary>
		public void Replan()
		{
			if (_steps != null && !_isPortaling && !MoveTo(_destination, _allowPortals)) Stop();
		}

		void OnDisable()
		{
			Stop();
		}

		/// <summary>Moves the unit up to distance along the path; returns the displacement.</summary>
		internal Vector3 Advance(float distance)
		{
			Vector3 begin = transform.position;
			int guard = 0;
			while (distance > 1e-6f && _steps != null && !_isPortaling && enabled && guard++ < 64)
			{
				PathStep step = _steps[_index];
				if (!step.done)
				{
					if (!ReferenceEquals(step.portal, null))
					{
						if (!step.portal.isLive) { Replan(); continue; }
						step.done = true;
						Cross(step);
						continue;
					}
					if (!PathService.StillPassable(step.cell, attributes))
					{
						Replan();
						continue;
					}
					step.done = true;
				}
				Vector3 target = step.cell.position + Vector3.up * _heightOffset;
				Vector3 p = transform.position;
				float d = Vector3.Distance(p, target);
				if (d <= distance)
				{
					transform.position = target;
					distance -= d;
					if (++_index >= _steps.Count) _steps = null;
				}
				else
				{
					transform.position = Vector3.MoveTowards(p, target, distance);
					distance = 0f;
				}
			}
			return transform.position - begin;
		}

		void Cross(PathStep step)
		{
			int token = ++_token;
			_isPortaling = true;
			System.Action done = () =>
			{
				if (this == null || token != _token || !_isPortaling) return;
				_isPortaling = false;
				if (_hasPending)
				{
					_hasPending = false;
					MoveTo(_pending, _pendingPortals);
				}
			};
			try
			{
				step.portal.action.Execute(transform, new PortalCell(step.from.position), new PortalCell(step.cell.position), done);
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
				Stop();
			}
		}
	}
}
