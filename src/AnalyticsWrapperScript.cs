/*
 * Keeps a single instance of this component alive across scene loads and exposes it through a
 * static property. Gameplay code calls its public event methods, such as sharing, star results,
 * zoom and rotation use, through that property.
 */
using UnityEngine;

public class AnalyticsWrapperScript : MonoBehaviour
{
    [SerializeField]
    string _key;

    // Singleton
    static AnalyticsWrapperScript gInstance = null;
    /// <summary>
    /// Null until some instance has run Awake, so callers must check it before use.
    /// </summary>
    public static AnalyticsWrapperScript Instance
    {
        get
        {
            return gInstance;
        }
    }

    /// <summary>
    /// The first instance to wake becomes the singleton and is kept across scene loads. Any later
    /// copy, such as one in a scene that is loaded again, destroys its own game object, so only the
    /// first one ever receives calls.
    /// </summary>
    void Awake()
    {
        if (gInstance == null)
        {
            gInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnLevelWasLoaded(int i)
    {
    }

    void OnApplicationQuit()
    {
        string current = PlayerPrefs.GetString("CurrentUnlock");

    }

    public void ReturnToScene(string scene, bool fromQuickMenu)
    {
    }

    public void SharedOnFacebook()
    {
    }

    public void SharedOnTwitter()
    {
    }

    public void SucceedSceneForStars(string scene, int stars)
    {
    }

    public void ShowControlsClicked()
    {
    }

    public void HighScoreInfo(string scene, float time)
    {

    }

    public void ZoomUsed()
    {
    }

    public void RotationUsed()
    {
    }
}
