// Replaces part of Apex Path (not the vendor's code): an obstacle that blocks the grid cells under its
// collider for units whose attributes it does not except.
using System.Collections.Generic;
using UnityEngine;

namespace Apex.WorldGeometry
{
	/// <summary>
	/// Blocks the cells whose centre lies inside its collider's x/z box and whose ground lies from the
	/// collider's bottom to half a cell above its top, for every unit whose attributes share no bit with the
	/// exceptions mask in force (-1 lets every unit through, 0 blocks all). A new exceptionsMask comes into
	/// force on ActivateUpdates, Toggle(true) or when the component is enabled. The box follows the collider
	/// as it moves. The collider is the one on this object, else the first solid one among its children.
	/// </summary>
	[AddComponentMenu("Apex/Navigation/Basics/Dynamic Obstacle")]
	public class DynamicObstacle : MonoBehaviour
	{
		public Common.AttributeMask exceptionsMask;

		int _maskInForce;
		bool _toggledOn = true;

		void OnEnable()
		{
			_maskInForce = exceptionsMask.value;
		}

		/// <summary>Puts the current exceptionsMask in force. The velocity and repeat arguments are accepted
		/// for the callers' sake; the blocked area is always read from the collider's current place.</summary>
		public void ActivateUpdates(Vector3? velocity = null, bool repeat = false)
		{
			_maskInForce = exceptionsMask.value;
		}

		/// <summary>Switches the blocking off or on; on puts the current exceptionsMask in force.</summary>
		public void Toggle(bool active)
		{
			_toggledOn = active;
			if (active) _maskInForce = exceptionsMask.value;
		}

		internal bool isBlocking { get { return this != null && enabled && _toggledOn && gameObject.activeInHierarchy; } }

		internal bool Excepts(int attributes)
		{
			return _maskInForce == -1 || (_maskInForce & attributes) != 0;
		}

		internal bool TryGetBounds(out Bounds bounds)
		{
			Collider c = GetComponent<Collider>();
			if (c == null || !c.enabled)
			{
				c = null;
				foreach (Collider child in GetComponentsInChildren<Collider>())
					if (child.enabled && !child.isTrigger) { c = child; break; }
			}
			bounds = c != null ? c.bounds : new Bounds();
			return c != null;
		}

		/// <summary>Whether this obstacle's box covers a cell centre at x/z with its ground at y.</summary>
		internal static bool Covers(Bounds b, Vector3 ground, float cellSize)
		{
			const float eps = 0.001f;
			return ground.x > b.min.x + eps && ground.x < b.max.x - eps && ground.z > b.min.z + eps && ground.z < b.max.z - eps
				&& ground.y >= b.min.y - eps && ground.y <= b.max.y + cellSize * 0.5f;
		}

		internal static List<DynamicObstacle> LiveObstacles()
		{
			List<DynamicObstacle> list = new List<DynamicObstacle>();
			foreach (DynamicObstacle o in FindObjectsOfType<DynamicObstacle>()) if (o.isBlocking) list.Add(o);
			return list;
		}
	}
}
