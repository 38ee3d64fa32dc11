/*
 * Declares a repeat flag and an update method that takes elapsed time and the next interval and
 * returns an optional float.
 */
namespace Apex.LoadBalancing
{
	public interface ILoadBalanced
	{
		bool repeat { get; }
		System.Nullable<float> ExecuteUpdate(float deltaTime, float nextInterval);
	}
}
