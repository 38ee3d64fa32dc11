// Replaces part of Apex Path (not the vendor's code): a behaviour that makes a unit wander about.
using System.Collections.Generic;
using UnityEngine;
using Apex.PathFinding;
using Apex.Units;
using Apex.Steering.Components;

namespace Apex.Steering.Behaviours
{
	/// <summary>
	/// While enabled, each time the unit has stopped and a pause (minPause to maxPause seconds) is over, it
	/// walks to a random cell within radius that it can reach without portals.
	/// </summary>
	[AddComponentMenu("Apex/Navigation/Behaviours/Wander")]
	public class WanderBehaviour : MonoBehaviour
	{
		public float radius = 3f;
		public float minPause = 1f;
		public float maxPause = 3f;

		float _nextAt;
		bool _paused;

		void OnEnable()
		{
			_paused = true;
			_nextAt = Time.time;
		}

		void Update()
		{
			SteerForPathComponent path = GetComponent<SteerForPathComponent>();
			if (path == null || !path.enabled) return;
			if (!path.IsStopped) { _paused = false; return; }
			if (!_paused)
			{
				_paused = true;
				_nextAt = Time.time + Random.Range(minPause, maxPause);
			}
			if (Time.time < _nextAt) return;
			_nextAt = Time.time + Random.Range(minPause, maxPause);
			UnitComponent unit = GetComponent<UnitComponent>();
			List<Vector3> cells = PathService.CellsAround(transform.position, radius, unit != null ? unit.attributes : 0);
			Vector3 here;
			if (PathService.TryGetCell(transform.position, out here)) cells.RemoveAll(c => (c - here).sqrMagnitude < 1e-4f);
			for (int tries = 0; tries < 8 && cells.Count > 0; tries++)
			{
				int i = Random.Range(0, cells.Count);
				if (path.MoveTo(cells[i], false)) return;
				cells.RemoveAt(i);
			}
		}
	}
}
