/*
 * Plays a cutscene behind a black-screen fade. PlayVideo stops the music and fades in, waits one
 * second, and plays the movie full screen unless PlayerPrefs already marks it as watched. It then
 * marks it watched, turns off the matte, fades out, and after another second calls PostMatteAction
 * on the MattePoint on the same object. Awake needs objects tagged Canvas1 and BLACKSCREEN in the
 * scene.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class VideoController : MonoBehaviour {
    public string movie;
    private Transform HUD;
    private Transform _blackScreen;
    public Transform mattePanel;
    private MusicManagerScript _musicController;
    private MattePoint matteAction;
	
	void Awake(){
		HUD = GameObject.FindGameObjectWithTag("Canvas1").transform;
        _musicController = HUD.GetComponent<MusicManagerScript>();
        _blackScreen = GameObject.FindGameObjectWithTag("BLACKSCREEN").transform;
        matteAction = GetComponent<MattePoint>();
	}

    
    /// <summary>
    /// The coroutine gives the fade one second to cover the view before the movie starts.
    /// </summary>
    public void PlayVideo()
    {        
        _musicController.Stop();
        _blackScreen.GetComponent<Animator>().SetBool("IN", true);
        StartCoroutine(StopFadeStartPlay());
    }

    IEnumerator StopFadeStartPlay()
    {
        yield return new WaitForSeconds(1f);
        // A movie already watched is not shown again; the fade and the actions after it still run.
        if (PlayerPrefs.GetInt(GetPrefsName(movie)) != 1)
            Handheld.PlayFullScreenMovie(movie, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
        StartCoroutine(StopPlayAndFadeOut());
    }

    IEnumerator StopPlayAndFadeOut()
    {
        // The key is written whether or not the movie played this time, so any later PlayVideo
        // with the same movie skips it.
        PlayerPrefs.SetInt(GetPrefsName(movie), 1);
        mattePanel.GetComponent<MatteControler>().EnableMatte = false;
        // IN is cleared before OUT is set, and OUT is cleared again a second later, so the next
        // PlayVideo starts with both flags false.
        _blackScreen.GetComponent<Animator>().SetBool("IN", false);
        _blackScreen.GetComponent<Animator>().SetBool("OUT", true);
        yield return new WaitForSeconds(1.0f);
        _blackScreen.GetComponent<Animator>().SetBool("OUT", false);
        matteAction.PostMatteAction();
    }


    /// <summary>
    /// Builds the PlayerPrefs key for a movie, e.g. "intro" becomes "CUTSCENE_intro". A key that
    /// was never written reads as 0, so an unseen movie plays.
    /// </summary>
    public static string GetPrefsName(string name)
    {
        return string.Format("CUTSCENE_{0}", name);
    }
}
