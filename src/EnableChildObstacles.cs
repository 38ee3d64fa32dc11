/*
 * Caches the DynamicObstacle components on this object and its children at Awake and switches them
 * all on or off together; ones added later are not included.
 */
using UnityEngine;
using Apex.WorldGeometry;
public class EnableChildObstacles : MonoBehaviour {

	private DynamicObstacle[] obstacles;
	private void Awake()
	{
		obstacles = GetComponentsInChildren<DynamicObstacle>();
	}

	public void EnableScripts()
	{
		foreach (var obstacle in obstacles) {
			obstacle.enabled = true;
		}
	}

	public void DisableScripts()
	{
		foreach (var obstacle in obstacles) {
			obstacle.enabled = false;
		}
	}
}
