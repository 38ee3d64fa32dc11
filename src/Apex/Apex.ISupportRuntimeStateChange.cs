/*
 * Declares one parameterless method that implementers use to re-evaluate their state on demand.
 */
namespace Apex
{
	public interface ISupportRuntimeStateChange
	{
		void ReevaluateState();
	}
}
