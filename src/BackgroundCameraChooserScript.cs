/*
 * Points the canvas at the main camera on wake, including in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BackgroundCameraChooserScript: MonoBehaviour {
    public Canvas canvas;
	
	public void Awake() {
		canvas.worldCamera = Camera.main;
	}
}
