/*
 * Shows, hides and places a billboard marker through its serialized renderer and animator, which
 * Show and Hide toggle together.
 */
using UnityEngine;

[RequireComponent(typeof(BillboardScript))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Renderer))]
public class MarkerScript : MonoBehaviour {
	[SerializeField]private Renderer _renderer;
	[SerializeField]private Animator _animation;
	[SerializeField]private Vector3 _offset = Vector3.up;

	private string _playString = "play";
	/// <summary>
	/// Returns true while the renderer is visible.
	/// </summary>
	public bool IsShown{
		get{return _renderer.enabled;}
	}

	public void Hide(){
		_renderer.enabled = false;
		_animation.SetBool(_playString, false);
	}

	public void Show(){
		_animation.SetBool(_playString, true);
		_renderer.enabled = true;
	}

	/// <summary>
	/// Places the marker once at the root's position plus _offset; it does not follow the root
	/// afterwards.
	/// </summary>
	public void AttachTo(Transform root){
		transform.position = root.position + _offset;
	}
}
