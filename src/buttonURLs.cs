/*
 * Handles the pause menu buttons. Each one plays a click sound, then either opens an external page
 * or steps through the reset flow. ShowResetPanel and HideResetPanel swap the Reset button with
 * its confirmation panel. ResetSaveProgress wipes saved data and shows the Confirmed panel.
 */
using UnityEngine;

public class buttonURLs : MonoBehaviour {

    private Transform pausedPanel;

    private Transform reset;
    private Transform resetPanel;
    private Transform confirmed;
    private SFXController sfx;

    /// <summary>
    /// PausedPanel must be a direct child with Reset, ResetPanel and Confirmed under it, and an
    /// object tagged SFX must exist; otherwise a null lookup makes these calls fail.
    /// </summary>
    void Awake()
    {
        pausedPanel = transform.Find("PausedPanel");
        reset = pausedPanel.Find("Reset");
        resetPanel = pausedPanel.Find("ResetPanel");
        confirmed = pausedPanel.Find("Confirmed");

        sfx = GameObject.FindGameObjectWithTag("SFX").GetComponent<SFXController>();
    }

    #region URLS

    public void OpenTwitter()
    {
        sfx.Play("ui_click");
        Application.OpenURL("https://twitter.com/ExampleStudio");
    }

    public void OpenWWW()
    {
        sfx.Play("ui_click");
        Application.OpenURL("http://studio.example");
    }

    public void OpenFB()
    {
        sfx.Play("ui_click");
        Application.OpenURL("fb://profile/000000000000000");
    }

    #endregion

    #region ResetProgress

    public void ResetSaveProgress()
    {
        sfx.Play("ui_click");   
        // Deleting all PlayerPrefs also clears the CUTSCENE_ keys, so VideoController plays every
        // movie again. The static flags are reset to match for the running session.
        PlayerPrefs.DeleteAll();
        PublicStatics.lastPlayedLvl = 0;
        resetPanel.gameObject.SetActive(false);
        confirmed.gameObject.SetActive(true);
        PublicStatics.introCutsceneAlreadyPlayed = false;
        PublicStatics.snakeCutsceneAlreadyPlayed = false;
        PublicStatics.cityCutsceneAlreadyPlayed = false;
    }

    public void ShowResetPanel()
    {
        sfx.Play("ui_click");
        reset.gameObject.SetActive(false);
        resetPanel.gameObject.SetActive(true);
    }

    public void HideResetPanel()
    {
        sfx.Play("ui_click");
        resetPanel.gameObject.SetActive(false);
        reset.gameObject.SetActive(true);
    }

    #endregion
}
