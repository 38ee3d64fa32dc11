namespace Apex.Steering.Behaviours
{
	using UnityEngine;
	using Apex.Steering.Components;

	/// <summary>
	/// Monostatos' chase on the disco level, on his unit. The cube that follows the chased player
	/// (ChasingCubeMonostatos) asks for a step each time it enters a new square of the board, and
	/// Monostatos walks to that square: he heads for where the player is now.
	/// </summary>
	public class MonostatosDiscoChaseBehavior : MonoBehaviour
	{
		[SerializeField]
		private ChasingCubeMonostatos _chasingCube;

		private SteerForPathComponent _path;

		private void Awake()
		{
			_path = GetComponent<SteerForPathComponent>();
		}

		/// <summary>
		/// Walks to the square the cube has just entered.
		/// </summary>
		/// <param name="delayed">True when the step comes late, after the cube was teleported or went
		/// through a portal; it is taken the same way.</param>
		public void MoveNext(bool delayed)
		{
			_path.MoveTo(_chasingCube.roundedVector);
		}
	}
}
