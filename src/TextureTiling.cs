/*
 * In Awake, sets the main texture scale of each child renderer's material from the scale of the
 * nearest parent Rigidbody's transform, or from this transform if there is none.
 */
using UnityEngine;

public class TextureTiling : MonoBehaviour {

	private Vector2 texTilingScale;
	private Transform trans;
	private Rigidbody rigid;
	private Renderer[] rend;


	void Awake () {
		rigid = GetComponentInParent<Rigidbody> ();
		if (rigid != null) {
			trans = rigid.transform;
		} else {
			trans = transform;
		}
		// Example: a localScale x of 3.9 gives (3.9 + 0.1) * 0.5 = 2 tiles across.
		texTilingScale = new Vector2((trans.localScale.x + 0.1f) * 0.5f, (trans.localScale.z + 0.1f) * 0.5f);

		rend = gameObject.transform.GetComponentsInChildren<Renderer> ();
		
		foreach(Renderer r in rend) {
			if(r != null) {
				r.material.mainTextureScale = texTilingScale;
			}
		}
	}
}
