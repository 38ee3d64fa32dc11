/*
 * Fades a renderer's material alpha between minValue and maxValue over a given time using
 * coroutines, turning the renderer on before a fade in and off after a fade out.
 */
using UnityEngine;
using System.Collections;

	public class AlphaFadeScript : MonoBehaviour {
		[Range(0, 1)]public float minValue = 0;
		[Range(0, 1)]public float maxValue = 1;
		[SerializeField]private Renderer _renderer;

		public string shaderPropertyName = "_Color";

		public void FadeOut (float time){
			StartCoroutine(Fade(maxValue, minValue, time, false));
		}

		public void FadeIn(float time){
			StartCoroutine(Fade(minValue, maxValue, time, true));
		}
		void Update () {}

		private IEnumerator Fade(float from, float to, float time, bool enable){

			if(!_renderer.enabled && enable)
				_renderer.enabled = true;
			float t = 0.0f;
			// t rises by deltaTime/time each frame, so with time 2 it reaches 1 after about 2
			// seconds; Lerp clamps any overshoot past 1.
			while(t < 1){
				t += Time.deltaTime/time;
				yield return new WaitForEndOfFrame();
				Color c = _renderer.material.GetColor(shaderPropertyName);
				c.a = Mathf.Lerp(from, to, t);
				_renderer.material.SetColor(shaderPropertyName, c);
			}

			if(_renderer.enabled && !enable)
				_renderer.enabled = false;
		}
	}
