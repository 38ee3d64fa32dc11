/*
 * Also runs in the editor. It gives each object named modul a unityCube copy, scaled and parented
 * under it, and deletes every other transform except the pivot and orbit objects.
 */
using UnityEngine;

[ExecuteInEditMode]
public class replaceCubes : MonoBehaviour {
	public GameObject unityCube;

	void Start () {
		// GetComponentsInChildren also returns this object's own transform, so its name goes
		// through the same checks.
		Transform[] tabPrefabRotation = GetComponentsInChildren<Transform>();

		GameObject newCube; 
		foreach (Transform item in tabPrefabRotation) {
			if(item.name == "Rotating Cubes")
					continue; 


			if(item.name == "modul"){ 
    			newCube = Instantiate(unityCube, item.position,item.rotation);
				newCube.transform.parent = item;
				newCube.transform.localScale = new Vector3(1.95f, 1.95f, 1.95f);
			}
			else if(item.name != "Orbita(Clone)" && item.name != "rotationPivot")      {
					DestroyImmediate(item.gameObject);
				}
		}
	}
}
