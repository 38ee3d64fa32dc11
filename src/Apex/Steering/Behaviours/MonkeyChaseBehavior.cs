namespace Apex.Steering.Behaviours
{
	using UnityEngine;
	using Apex.Steering.Components;

	/// <summary>
	/// The monkey's chase, on the monkey unit (beside its PlayerControllerScript and path steering).
	/// The cube that follows the chased player (ChasingCube) asks for a step each time it enters a new
	/// square of the board, and the monkey walks to that square: it heads for where the player is now.
	/// A ladder repeats the last step once the monkey has climbed it.
	/// </summary>
	public class MonkeyChaseBehavior : MonoBehaviour
	{
		[SerializeField]
		private ChasingCube _chasingCube;

		private SteerForPathComponent _path;
		private Vector3 _lastStep;
		private bool _hasStep;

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
			_lastStep = _chasingCube.roundedVector;
			_hasStep = true;
			_path.MoveTo(_lastStep);
		}

		/// <summary>
		/// Orders the last step again, e.g. after a ladder ended or turned the monkey back.
		/// </summary>
		public void MoveLast()
		{
			if (_hasStep)
			{
				_path.MoveTo(_lastStep);
			}
		}
	}
}
