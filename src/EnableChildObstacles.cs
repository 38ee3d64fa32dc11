using UnityEngine;
using Apex.WorldGeometry;
public class EnableChildObstacles : MonoBehaviour {

	/// <summary>
	/// Collected once in Awake; obstacles added as children later are not affected.
	/// </summary>
	private DynamicObstacle[] script;
	private void Awake()
	{
		script = GetComponentsInChildren<DynamicObstacle>();
	}

	public void EnableScripts()
	{
		foreach (var obstacle in script) {
			obstacle.enabled = true;
		}
	}

	public void DisableScripts()
	{
		foreach (var obstacle in script) {
			obstacle.enabled = false;
		}
	}
}
