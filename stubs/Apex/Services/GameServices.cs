// Replaces part of Apex Path (not the vendor's code): the service locator (height sampling) and the
// component category attribute.
using UnityEngine;
using Apex.WorldGeometry;

namespace Apex.Services
{
	/// <summary>Editor category label of a component; no run-time duty.</summary>
	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class ApexComponentAttribute : System.Attribute
	{
		public ApexComponentAttribute(string category) { }
	}

	public static class GameServices
	{
		static readonly HeightStrategy s_Strategy = new HeightStrategy();
		public static HeightStrategy heightStrategy { get { return s_Strategy; } }
	}

	public sealed class HeightStrategy
	{
		readonly HeightSampler _sampler = new HeightSampler();
		public HeightSampler heightSampler { get { return _sampler; } }
	}

	public sealed class HeightSampler
	{
		/// <summary>The height of the ground under position (a solid, non-unit collider hit by a ray down
		/// from just above it); false when there is none.</summary>
		public bool TrySampleHeight(Vector3 position, out float height)
		{
			Vector3 point;
			if (GridComponent.ProbeGround(position + Vector3.up * 0.1f, float.PositiveInfinity, -1, out point))
			{
				height = point.y;
				return true;
			}
			height = 0f;
			return false;
		}
	}
}
