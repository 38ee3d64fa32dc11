// Replaces part of Apex Path (not the vendor's code): the move cost provider handed to portal actions.
namespace Apex.PathFinding.MoveCost
{
	public interface IMoveCost
	{
		/// <summary>An estimate of the cost between two positions, in the path finder's units
		/// (10 per world unit of horizontal distance).</summary>
		int GetHeuristic(IPositioned from, IPositioned to);
	}
}
