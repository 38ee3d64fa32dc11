/*
 * Exposes a read-only Unity GameObject property for implementers to provide.
 */
using UnityEngine;

namespace Apex
{
	public interface IGameObjectComponent
	{
		GameObject gameObject { get; }
	}
}
