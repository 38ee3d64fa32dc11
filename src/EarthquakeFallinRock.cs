using UnityEngine;

/// <summary>
/// A rock of the earthquake level, on the prefab "Prefabs/FallingRock" (with a trigger collider and
/// a kinematic Rigidbody). EartquakeOnCube spawns it high above a tile; once released it falls,
/// gathering speed, and comes to rest at the destination height. The tile reacts to its collider,
/// named "FallingRock".
/// </summary>
public class EarthquakeFallinRock : MonoBehaviour
{
	/// <summary>
	/// Units per second gained each second of the fall.
	/// </summary>
	[SerializeField]
	private float _gravity = 30f;

	private float _destinationPoint;
	private bool _isFalling;
	private float _speed;

	/// <summary>
	/// World height at which the rock stops.
	/// </summary>
	public float SetDestinationPoint
	{
		set { _destinationPoint = value; }
	}

	public bool Release
	{
		set { _isFalling = value; }
	}

	void Update()
	{
		if (_isFalling)
		{
			_speed += _gravity * Time.deltaTime;

			Vector3 position = transform.position;
			position.y -= _speed * Time.deltaTime;
			if (position.y <= _destinationPoint)
			{
				position.y = _destinationPoint;
				_isFalling = false;
			}
			transform.position = position;
		}
	}
}
