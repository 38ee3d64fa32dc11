/*
 * Start only tests PublicStatics.isiPhone, and its branch is empty.
 */
using UnityEngine.UI;
using UnityEngine;

public class SplashScaler : MonoBehaviour {
private RectTransform pattern;
private RectTransform logo;
	private void Awake () {
		
	}
	
	private void Start () {
		
		if(PublicStatics.isiPhone){
		}
}
}
