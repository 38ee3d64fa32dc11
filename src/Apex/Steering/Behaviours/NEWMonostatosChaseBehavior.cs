namespace Apex.Steering.Behaviours
{
	using UnityEngine;
	using Apex.Units;
	using Apex.Steering.Components;

	/// <summary>
	/// Monostatos' own chase on the disco level, on the unit tagged "enemy": every _repathInterval
	/// seconds he heads for the nearest living player. HUDNoteControler freezes him when the notes
	/// start; he dances where he stands until the note timer has run out, then chases again.
	/// </summary>
	public class NEWMonostatosChaseBehavior : MonoBehaviour
	{
		[SerializeField]
		private float _repathInterval = 0.5f;

		private SteerForPathComponent _path;
		private PlayerControllerScript _controller;
		private bool _isFrozen;
		private float _nextRepathTime;

		private void Awake()
		{
			_path = GetComponent<SteerForPathComponent>();
			_controller = GetComponent<PlayerControllerScript>();
		}

		private void Update()
		{
			if (_isFrozen)
			{
				if (!HUDNoteControler.RunNoteTimer)
				{
					FreezeChase(false);
				}
				return;
			}

			if (Time.time >= _nextRepathTime)
			{
				_nextRepathTime = Time.time + _repathInterval;
				Transform player = NearestPlayer();
				if (player != null)
				{
					_path.MoveTo(player.position);
				}
			}
		}

		/// <summary>
		/// True stops him and makes him dance; false ends the dance and the chase goes on. Steering
		/// stays off while he dances, or the controller would turn the dance back to idle.
		/// </summary>
		public void FreezeChase(bool freeze)
		{
			_isFrozen = freeze;
			if (freeze)
			{
				GetComponent<SteerableUnitComponent>().Stop();
				_controller.DisableSteering();
				_controller.StartDance();
			}
			else
			{
				_controller.StopDance();
				_controller.EnableSteering();
				_nextRepathTime = Time.time;
			}
		}

		/// <summary>
		/// The nearest living character tagged "Player" whose unit attributes are below 8 (8 and up
		/// are the enemies); null when there is none.
		/// </summary>
		private Transform NearestPlayer()
		{
			Transform nearest = null;
			float nearestDistance = float.MaxValue;
			foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
			{
				if (player.GetComponent<UnitComponent>().attributes.value >= 8 || !player.GetComponent<PlayerControllerScript>().IsAlive)
					continue;

				float distance = Vector3.Distance(transform.position, player.transform.position);
				if (distance < nearestDistance)
				{
					nearestDistance = distance;
					nearest = player.transform;
				}
			}
			return nearest;
		}
	}
}
