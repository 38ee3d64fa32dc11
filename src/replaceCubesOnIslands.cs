/*
 * Also runs in the editor. Each object whose name contains Cube is replaced by a unityCube copy at
 * scale 0.8, centered on the old mesh and placed under the same parent.
 */
using UnityEngine;

[ExecuteInEditMode]
public class replaceCubesOnIslands : MonoBehaviour {
	public GameObject unityCube;

	// Use this for initialization
	void Start () {
		Transform[] tabPrefabRotation = GetComponentsInChildren<Transform>();
		
		GameObject newCube; 
		foreach (Transform item in tabPrefabRotation) {
			if(item.name == "kubiki_tlo")
				continue; 
			
			if(item.name.Contains("Cube")){ 
    			// The bounds center is in world space, so the copy sits where the mesh was drawn
    			// even if its pivot was offset.
    			newCube = Instantiate(unityCube, item.GetComponent<MeshRenderer>().bounds.center,item.rotation);
				newCube.transform.parent = item.transform.parent;
				newCube.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

				DestroyImmediate(item.gameObject);
			}
		}
	}
}
