using UnityEngine;
using System.Collections.Generic;
using Apex.WorldGeometry;

/// <summary>
/// Lower trigger of a floor tile, beside AddDynamicObstacle: tracks the blocks under the tile and
/// switches the tile's DynamicObstacle (the parent's) on and off for both triggers. A NotWalkable
/// block under the tile blocks it; the tile is freed once nothing above or below blocks it.
/// </summary>
public class RemoveDynamicObstacle : MonoBehaviour
{
	DynamicObstacle obstacle;
	AddDynamicObstacle upFloorScript;
	public List<Collider> listaId = new List<Collider>();
	public bool DownBlocks = false;

	void Awake()
	{
		obstacle = GetComponentInParent<DynamicObstacle>();
		upFloorScript = transform.parent.GetComponentInChildren<AddDynamicObstacle>();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Platform" || other.gameObject.tag == "StaticPlatform" || other.gameObject.tag == "NotWalkable")
		{
			listaId.Add(other);
			if (other.gameObject.tag == "NotWalkable")
			{
				DownBlocks = true;
				EnableScript(true);
			}
			else if (!DownBlocks && !upFloorScript.UpBlocks)
			{
				EnableScript(false);
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (listaId.Remove(other))
		{
			DownBlocks = listaId.Exists(c => c != null && c.gameObject.tag == "NotWalkable");
			// With no block left under it the tile has no ground and stays blocked.
			if (!DownBlocks && !upFloorScript.UpBlocks)
			{
				EnableScript(listaId.Count == 0);
			}
		}
	}

	/// <summary>
	/// True blocks the tile for every unit not in the obstacle's exceptions mask.
	/// </summary>
	public void EnableScript(bool on)
	{
		obstacle.enabled = on;
	}
}
