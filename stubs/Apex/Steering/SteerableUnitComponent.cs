// Replaces part of Apex Path (not the vendor's code): the unit's locomotion.
using UnityEngine;
using Apex.Steering.Components;

namespace Apex.Steering
{
	/// <summary>A component that takes part in steering a unit; disabling it stops that part.</summary>
	public class SteeringComponent : MonoBehaviour
	{
	}

	/// <summary>
	/// Moves the unit each frame along its SteerForPathComponent's path at speed (world units per second),
	/// turning it to face the way it goes, and reports the resulting actualVelocity. While disabled it does
	/// not move the unit (other code may move it); when enabled again a path under way is planned anew from
	/// where the unit then is.
	/// </summary>
	[AddComponentMenu("Apex/Navigation/Steering/Steerable Unit")]
	public class SteerableUnitComponent : SteeringComponent
	{
		public float speed = 2.5f;
		/// <summary>How fast the unit turns toward its heading (fraction per second, times the frame time).</summary>
		public float turnSpeed = 10f;

		Vector3 _velocity;

		public Vector3 actualVelocity { get { return enabled ? _velocity : Vector3.zero; } }

		/// <summary>Halts at once: the path is dropped and the velocity is zero.</summary>
		public void Stop()
		{
			_velocity = Vector3.zero;
			SteerForPathComponent path = GetComponent<SteerForPathComponent>();
			if (path != null) path.Stop();
		}

		void OnEnable()
		{
			SteerForPathComponent path = GetComponent<SteerForPathComponent>();
			if (path != null) path.Replan();
		}

		void OnDisable()
		{
			_velocity = Vector3.zero;
		}

		void Update()
		{
			float dt = Time.deltaTime;
			SteerForPathComponent path = GetComponent<SteerForPathComponent>();
			Vector3 moved = path != null && dt > 0f ? path.Advance(speed * dt) : Vector3.zero;
			_velocity = dt > 0f ? moved / dt : Vector3.zero;
			Vector3 heading = new Vector3(moved.x, 0f, moved.z);
			if (heading.sqrMagnitude > 1e-8f)
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(heading), Mathf.Min(1f, turnSpeed * dt));
		}
	}
}
