// Engine stand-in (not Unity): the host API's data part: assets the tests make and state that the scene or the player decides.
using UnityEngine.Audio;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static partial class Host
	{
		/// Puts the animator in a state ("Idle" or "Base Layer.Idle") at a normalized time that then runs on with Time.time over length seconds.
		public static void SetAnimatorState(Animator a, string stateName, float normalizedTime = 0f, float length = 1f) { a.SetState(stateName, normalizedTime, length); }
		/// Reads a trigger as the state machine would: true if it was set, and clears it.
		public static bool TakeTrigger(Animator a, string name) { return a.TakeTrigger(name); }
		/// Gives a legacy Animation a clip of that length (seconds) and returns its state.
		public static AnimationState SetAnimationClip(Animation a, string clipName, float length) { return a.SetClip(clipName, length); }
		/// Makes an audio clip of that length in seconds.
		public static AudioClip MakeClip(string name, float length) { return new AudioClip(name, length); }
		/// The clip last given to PlayOneShot on that source (null if none).
		public static AudioClip LastOneShot(AudioSource source) { return source.m_LastOneShot; }
		/// Makes a sprite of that pixel size.
		public static Sprite MakeSprite(string name, float width, float height) { return new Sprite(name, width, height); }
		/// Makes a material with the default white _Color.
		public static Material MakeMaterial(string name) { return new Material(name); }
		/// Makes an audio mixer with no parameters set.
		public static AudioMixer MakeMixer(string name) { return new AudioMixer(name); }
		/// Says whether the pointer is over UI (EventSystem.IsPointerOverGameObject); false until set.
		public static void SetPointerOverUI(bool over) { EventSystem.s_PointerOverUI = over; }

		static partial void ResetData() { EventSystem.s_PointerOverUI = false; Gizmos.color = new Color(1f, 1f, 1f, 1f); }
	}
}
