/*
 * IFacebook implementation whose Init does nothing and whose PostMessage only nulls a missing
 * image path.
 */
using UnityEngine;
using System.IO;
public class iOSFacebookImpl:IFacebook{
	public iOSFacebookImpl(){
	}

	public void Init(){
	}

	public void PostMessage (string message, string imagePath, string url){
		if(imagePath==null || !File.Exists(imagePath)) imagePath = null;
	}
}
