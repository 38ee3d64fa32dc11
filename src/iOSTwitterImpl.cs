/*
 * ITwitter implementation that ignores its key and secret and posts nothing; PostMessage only
 * nulls a missing image path.
 */
using UnityEngine;
using System.IO;

public class iOSTwitterImpl:ITwitter{
	public iOSTwitterImpl(){
	}

	public void Init (string CONSUMER_KEY, string CONSUMER_SECRET){
	}

	public void PostMessage (string message, string imagePath){
		if(imagePath==null || !File.Exists(imagePath)) imagePath = null;
	}
}
