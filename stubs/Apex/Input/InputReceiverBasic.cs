// Replaces part of Apex Path (not the vendor's code): the input receiver that sends the selected units
// where the player taps.
using UnityEngine;
using UnityEngine.EventSystems;
using Apex.Units;
using Apex.Steering.Components;

namespace Apex.Input
{
	/// <summary>
	/// A tap (mouse button 0 released within dragThreshold pixels of where it went down, not over UI) is
	/// cast from Camera.main; the nearest solid collider hit on tapLayers is the board, and every selected
	/// unit (UnitComponent.isSelected) is sent to the point (a hit on a unit is no order). RetrackPath sends
	/// them to the last point again. While isNoPortaling is set, orders avoid portals; a tap clears it.
	/// </summary>
	[AddComponentMenu("Apex/Input/Input Receiver Basic")]
	public class InputReceiverBasic : MonoBehaviour
	{
		public bool isNoPortaling;
		public float dragThreshold = 10f;
		public LayerMask tapLayers = -1;

		Vector3 _downAt;
		bool _down;
		bool _hasLast;
		Vector3 _lastDestination;

		void Update()
		{
			if (UnityEngine.Input.GetMouseButtonDown(0))
			{
				_down = true;
				_downAt = UnityEngine.Input.mousePosition;
			}
			if (UnityEngine.Input.GetMouseButtonUp(0) && _down)
			{
				_down = false;
				Vector3 up = UnityEngine.Input.mousePosition;
				if ((up - _downAt).magnitude > dragThreshold) return;
				if (EventSystem.current != null && EventSystem.current.IsPointerOverGameObject()) return;
				Vector3 point;
				if (TryPick(up, out point))
				{
					isNoPortaling = false;
					MoveSelectedTo(point);
				}
			}
		}

		bool TryPick(Vector3 screenPoint, out Vector3 point)
		{
			point = Vector3.zero;
			Camera cam = Camera.main;
			if (cam == null) return false;
			// RaycastAll gives the hits nearest first.
			foreach (RaycastHit h in Physics.RaycastAll(cam.ScreenPointToRay(screenPoint), float.PositiveInfinity, tapLayers))
			{
				if (h.collider == null || h.collider.isTrigger) continue;
				if (h.collider.GetComponentInParent<UnitComponent>() != null) return false;
				point = h.point;
				return true;
			}
			return false;
		}

		/// <summary>Sends every selected unit to the point (remembered for RetrackPath).</summary>
		public void MoveSelectedTo(Vector3 destination)
		{
			_hasLast = true;
			_lastDestination = destination;
			foreach (UnitComponent u in FindObjectsOfType<UnitComponent>())
			{
				if (!u.isSelected) continue;
				SteerForPathComponent path = u.GetComponent<SteerForPathComponent>();
				if (path != null) path.MoveTo(destination, !isNoPortaling);
			}
		}

		/// <summary>Sends the selected units to the last ordered point again.</summary>
		public void RetrackPath()
		{
			if (_hasLast) MoveSelectedTo(_lastDestination);
		}
	}
}
