using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sound effects by name ("ui_click", "shake", "lift"...) as one-shots through the
/// AudioSource beside it. Every scene with sounds has one object tagged "SFX" carrying it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SFXController : MonoBehaviour
{
	/// <summary>
	/// One entry of the sound table: the name callers use and the clip it plays.
	/// </summary>
	[System.Serializable]
	public class Sound
	{
		public string key;
		public AudioClip clip;
	}

	[SerializeField]
	private List<Sound> _sounds = new List<Sound>();

	private AudioSource _source;

	// Singleton
	static SFXController gInstance = null;
	/// <summary>
	/// Scripts read this in their own Awake, which may run before this one's, so it is looked up by
	/// the "SFX" tag when not set yet (or left over from the last scene).
	/// </summary>
	public static SFXController Instance
	{
		get
		{
			if (gInstance == null)
			{
				gInstance = GameObject.FindGameObjectWithTag("SFX").GetComponent<SFXController>();
			}
			return gInstance;
		}
	}

	void Awake()
	{
		gInstance = this;
		_source = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Plays the first clip listed under key; a key with no entry plays nothing.
	/// </summary>
	public void Play(string key)
	{
		foreach (Sound sound in _sounds)
		{
			if (sound.key == key)
			{
				_source.PlayOneShot(sound.clip);
				return;
			}
		}
	}
}
