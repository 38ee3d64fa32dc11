/*
 * Checks the Home settings panel and audio on the MenuScene build, plus random run clips and music
 * fades. Panel reads PausedPanel's anchored position: 2100 up means hidden and zero means shown.
 * The volume test sets a slider, resets the host and opens Home again, so the value must come back
 * from PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>J4: the settings panel slides, volumes reach the mixer and are kept, music fades, effects play by name.</summary>
	public class SettingsAndSoundTests : MenuScene
	{
		Vector2 Panel { get { return ((RectTransform)Canvas.transform.Find("PausedPanel")).anchoredPosition; } }

		[Theory]
		[InlineData(1f)]
		[InlineData(0.1f)]
		public void TheSettingsPanelSlidesInAndOutEvenWhenClosedHalfway(float shownFor)
		{
			Open("Home");
			Host.Step();
			var settings = Canvas.GetComponentInChildren<GameSettings>();
			Assert.Equal(new Vector2(0f, 2100f), Panel);
			settings.ShowSettingsPanel();
			Host.Run(shownFor);
			// After 0.1 seconds the panel is only partway in, and hiding from there still ends at
			// the hidden spot.
			Assert.Equal(shownFor >= 1f, Panel == Vector2.zero);
			settings.HideSettingsPanel();
			Host.Run(1f);
			Assert.Equal(new Vector2(0f, 2100f), Panel);
			settings.ShowSettingsPanel();
			Host.Run(1f);
			Assert.Equal(Vector2.zero, Panel);
		}

		/// <summary>The slider is set as the player drags it; the toggle is the mute button beside it.</summary>
		[Theory]
		[InlineData(true, "sfxVolume", "SFX")]
		[InlineData(false, "musicVolume", "MUSIC")]
		public void AVolumeReachesTheMixerIsKeptAndItsToggleMutesAndRestoresIt(bool sfx, string parameter, string key)
		{
			Open("Home");
			Host.Step();
			(sfx ? SfxSlider : MusicSlider).value = -40f;
			Host.Reset();
			Open("Home");
			Host.Step();
			Slider slider = sfx ? SfxSlider : MusicSlider;
			var audio = Canvas.GetComponent<AudioController>();
			System.Action toggle = sfx ? audio.ToggleSFX : audio.ToggleMusic;
			float volume;
			// -40 is kept, a toggle mutes to -80, and a second toggle restores -40. The mixer
			// shows -20 for a slider at -40 and -80 for a slider at -80.
			foreach (float expected in new[] { -40f, -80f, -40f })
			{
				Assert.Equal(expected, slider.value);
				Assert.Equal(expected, PlayerPrefs.GetFloat(key));
				Mixer.GetFloat(parameter, out volume);
				Assert.Equal(expected == -80f ? -80f : -20f, volume);
				toggle();
			}
			// Only the SFX toggle plays the click through the SFX source.
			Assert.Equal(sfx ? Click : null, Host.LastOneShot(Sfx));
		}

		[Fact]
		public void RunClipsAreShuffledFairly()
		{
			AudioClip[] clips = { Host.MakeClip("a", 1f), Host.MakeClip("b", 1f), Host.MakeClip("c", 1f) };
			// Across 600 picks from three clips, a fair choice gives about 200 of the third, and
			// 150 to 250 leaves room for chance.
			var audios = new RandomAudioScript[600];
			Open("Level", s =>
			{
				new GameObject("Canvas1") { tag = "Canvas1" }.AddComponent<GameControler>();
				for (int i = 0; i < audios.Length; i++)
				{
					audios[i] = Add<RandomAudioScript>("Audio", ("_runClips", new System.Collections.Generic.List<AudioClip>(clips)));
					Set(audios[i], ("_audio", audios[i].GetComponent<AudioSource>()));
				}
			}, "Level");
			Host.Step();
			foreach (var audio in audios)
				audio.PlayRun();
			Assert.InRange(audios.Count(a => Host.LastOneShot(a.GetComponent<AudioSource>()) == clips[2]), 150, 250);
		}

		[Fact]
		public void MusicFadesInOnStartAndOutOnStop()
		{
			MusicManagerScript music = null;
			Open("Home", s => music = Music(new GameObject("Music")), "Home");
			foreach (bool stop in new[] { false, true })
			{
				// Start and Stop each ramp over about a second: near 0.1 at 0.5 s, then resting by
				// 1.1 s at 0.2 while playing or at 0 once stopped.
				Host.Run(0.5f);
				Assert.InRange(music.Source.volume, 0.09f, 0.11f);
				Host.Run(0.6f);
				Assert.Equal(stop ? 0f : 0.2f, music.Source.volume);
				Assert.Equal(!stop, music.Source.isPlaying);
				music.Stop();
			}
		}
	}
}
