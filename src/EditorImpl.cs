using UnityEngine;

// This is the base class which should be overridden to provide functionality that can be used for editor tests.
// When inherited, all methods will route to logging a message back to the editor so on-device implementations can be verified.

public class EditorImpl : IFacebook, ITwitter {
	
	#region Facebook Methods


	public void Init () {
		Debug.Log("FACEBOOK INIT");
	}
	
	public void PostMessage(string message, string imagePath, string url) {
		Debug.Log ("FACEBOOK POST MESSAGE");
	}

	#endregion

		#region Twitter Methods

    /// <summary>
    /// Keys are ignored; nothing is sent.
    /// </summary>
    public void Init(string CONSUMER_KEY, string CONSUMER_SECRET)
    {
		Debug.Log("TWITTER INIT");
    }

    public void PostMessage(string message, string imagePath)
    {
		Debug.Log ("TWITTER POST MESSAGE");
    }

    #endregion
}
