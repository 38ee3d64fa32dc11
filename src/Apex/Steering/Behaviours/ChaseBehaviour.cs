namespace Apex.Steering.Behaviours
{
	using UnityEngine;
	using Apex.Units;
	using Apex.Steering.Components;

	/// <summary>
	/// An enemy's chase: while chasing, every _repathInterval seconds it heads for the nearest living
	/// player. It chases from the start unless the level's magic bells control it (magicBellsPreset):
	/// then it waits for StartChasing. StopChasing halts it and it dances where it stands.
	/// </summary>
	public class ChaseBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Set by magicBells on every enemy of its level before the first frame.
		/// </summary>
		public bool magicBellsPreset;

		[SerializeField]
		private float _repathInterval = 0.5f;

		private SteerForPathComponent _path;
		private PlayerControllerScript _controller;
		private bool _isChasing;
		private float _nextRepathTime;

		private void Awake()
		{
			_path = GetComponent<SteerForPathComponent>();
			_controller = GetComponent<PlayerControllerScript>();
		}

		private void Start()
		{
			if (!magicBellsPreset)
			{
				StartChasing();
			}
		}

		protected virtual void Update()
		{
			if (_isChasing && Time.time >= _nextRepathTime)
			{
				_nextRepathTime = Time.time + _repathInterval;
				Transform player = NearestPlayer();
				if (player != null)
				{
					_path.MoveTo(player.position);
				}
			}
		}

		public void StartChasing()
		{
			_isChasing = true;
			_nextRepathTime = Time.time;
			_controller.StopDance();
			_controller.EnableSteering();
		}

		/// <summary>
		/// Steering stays off while it dances, or the controller would turn the dance back to idle.
		/// </summary>
		public void StopChasing()
		{
			_isChasing = false;
			GetComponent<SteerableUnitComponent>().Stop();
			_controller.DisableSteering();
			_controller.StartDance();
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
				if (player.GetComponent<UnitComponent>().attributes.value >= (int)ApexTypes.Enemy1 || !player.GetComponent<PlayerControllerScript>().IsAlive)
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
