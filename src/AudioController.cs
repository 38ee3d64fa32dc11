/*
 * Drives the music and sound-effect groups of an audio mixer from two UI sliders, saves the slider
 * values in PlayerPrefs and restores them on start. A slider value is halved before it is written
 * as a mixer volume. The mute toggles set a slider to -80 and remember the mixer value doubled, so
 * the next toggle puts the slider back where it was.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class AudioController : MonoBehaviour
{

    [SerializeField]
    private AudioMixer masterMixer;

    float musicVolBackup;
    float sfxVolBackup;

    [SerializeField]
    private Slider musicSlider;
    [SerializeField]
    private Slider sfxSlider;

    SFXController sfx;

    // Use this for initialization
    void Start()
    {
        sfx = GameObject.FindGameObjectWithTag("SFX").GetComponent<SFXController>();

        if(PlayerPrefs.HasKey("SFX"))
        {
            sfxSlider.value = PlayerPrefs.GetFloat("SFX");
            // Example: a stored -40 becomes -20 on the mixer. A value below -79 forces -80
            // instead, the mixer's floor.
            masterMixer.SetFloat("sfxVolume", sfxSlider.value * 0.5f);
            if (sfxSlider.value < -79)
                masterMixer.SetFloat("sfxVolume", -80);
        }

        if (PlayerPrefs.HasKey("MUSIC"))
        {
            musicSlider.value = PlayerPrefs.GetFloat("MUSIC");
            masterMixer.SetFloat("musicVolume", musicSlider.value * 0.5f);
            // Unlike the SFX path, only exactly -80 is forced here, so -79.5 becomes -39.75.
            if (musicSlider.value == -80)
                masterMixer.SetFloat("musicVolume",-80);
        }
    }

    public void SetSFXVolume(float sfxLvL)
    {
        masterMixer.SetFloat("sfxVolume", sfxLvL * 0.5f);
        if (sfxLvL < -79)
            masterMixer.SetFloat("sfxVolume", -80);
        // Saves the raw slider value rather than the halved one, because Start feeds it back into
        // the slider.
        PlayerPrefs.SetFloat("SFX", sfxLvL);
    }

    public void PlayClick()
    {
        sfx.Play("ui_click");
    }

    public void ToggleSFX()
    {
        float backVol;
        masterMixer.GetFloat("sfxVolume", out backVol);

        // Any mixer value above -80 counts as unmuted. At -80 the toggle restores the backup
        // instead.
        if (backVol > -80)
        {
            sfxSlider.value = -80;
            // Doubling undoes the halving, e.g. a mixer value of -10 is stored as slider -20.
            sfxVolBackup = backVol * 2;
        }
        else
        {
            // sfxVolBackup starts at 0, so unmuting without an earlier mute in this session sets
            // the slider to 0.
            sfxSlider.value = sfxVolBackup;
            PlayClick();
        }
    }

    public void SetMusicVolume(float musicLvL)
    {
        masterMixer.SetFloat("musicVolume", musicLvL * 0.5f);
        // As in Start, only exactly -80 is forced, unlike the SFX threshold of -79.
        if (musicLvL == -80)
            masterMixer.SetFloat("musicVolume", -80);
        PlayerPrefs.SetFloat("MUSIC", musicLvL);
    }

    public void ToggleMusic()
    {
        float backVol;
        masterMixer.GetFloat("musicVolume", out backVol);

        if (backVol > -80)
        {
            musicSlider.value = -80;
            musicVolBackup = backVol * 2;
        }
        else
        {
            musicSlider.value = musicVolBackup;
        }
    }

}
