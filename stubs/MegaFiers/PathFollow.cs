// Replaces part of Mega-Fiers: PathFollow, which carries an object along a MegaShape.
using UnityEngine;

/// <summary>
/// While <see cref="animate"/> is on, puts its object at <see cref="distance"/> along
/// <see cref="target"/> and moves it on by <see cref="speed"/> per second; with <see cref="rot"/>
/// it also faces along the path. Distance is in percent of the path's length, the unit of
/// MegaWorldPathDeform.percent, because SnakeControl copies the snake's speed into it to carry the
/// player in step with the snake. Speed 0 holds the object in place.
/// </summary>
public class PathFollow : MonoBehaviour
{
	public MegaShape target;
	public float distance;
	public float speed;
	public bool rot;
	public bool animate;

	void Update()
	{
		if (!animate || target == null)
			return;
		distance += speed * Time.deltaTime;
		float alpha = distance * 0.01f;
		transform.position = target.GetWorldPoint(alpha);
		if (rot)
		{
			Vector3 dir = target.GetWorldTangent(alpha);
			if (dir != Vector3.zero)
				transform.rotation = Quaternion.LookRotation(dir);
		}
	}
}
