/*
 * Fades a material out or in whenever a VertPivotC rotation starts. The handler picks a target
 * color from the camera's IsDiagonalToScene flag and the shader's color property, then restarts
 * the Fade coroutine. Fade eases the color for one second and hides the renderer when the target
 * is fully transparent.
 */
using UnityEngine;
using System.Collections;

public class FadeOnRotationScript : MonoBehaviour
{
	[SerializeField]
	private Material _material;

	private IEnumerator _fadeCoroutine;

	private float _fadeTime = 1f;

	private Color _fadeIn = new Color(0.09f, 0.09f, 0.14f, 0f);

	[SerializeField]
	private Color _fadeOut = Color.white;
	private Color _fadeOutTint = new Color(0.5f, 0.5f, 0.5f, 0.5f);

	void Awake ()
	{
		// Uses the same RGB as _fadeIn, so the faded-out material blends into the background.
		Camera.main.backgroundColor = new Color (0.09f, 0.09f, 0.14f, 1f);
		_material.color = Color.white;
	}

	void OnEnable()
	{
		VertPivotC.OnRotationStarted 	+= OnRotationStarted;
	}

	void OnDisable()
	{
		VertPivotC.OnRotationStarted 	-= OnRotationStarted;
	}

	void OnRotationStarted(VertPivotC camera)
	{
		if(_fadeCoroutine != null)
		{
			StopCoroutine(_fadeCoroutine);
		}

		if(_material.HasProperty("_Color"))
		{
			// When the shader has both properties, the _TintColor target below replaces this one.
			_fadeCoroutine = Fade ( (camera.IsDiagonalToScene) ? _fadeIn : _fadeOut, camera);
		}
		if(_material.HasProperty("_TintColor"))
			_fadeCoroutine = Fade ( (camera.IsDiagonalToScene) ? _fadeIn : _fadeOutTint, camera);
		
		
		StartCoroutine( _fadeCoroutine );
	}

	IEnumerator Fade( Color color, VertPivotC camera )
	{
		if(color.a != 0f)
			gameObject.GetComponent<Renderer>().enabled = true;

		float time = 0f;

		while( time != _fadeTime )
		{
			yield return null;
			time = Mathf.Clamp( time + Time.deltaTime, 0f, _fadeTime );
			if(_material.HasProperty("_Color"))
				_material.SetColor("_Color", Color.Lerp( _material.GetColor("_Color"), color, Time.deltaTime * 7f ) );
			if(_material.HasProperty("_TintColor"))
				_material.SetColor("_TintColor", Color.Lerp( _material.GetColor("_TintColor"), color, Time.deltaTime * 8f ) );
		}

		_material.SetColor( "_Color", color );

		if(color.a == 0f)
			gameObject.GetComponent<Renderer>().enabled = false;
	}
}
