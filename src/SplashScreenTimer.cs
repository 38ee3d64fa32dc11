/*
 * Waits for an optional TimeProtectorScript date check, then plays the splash and loads scene
 * index 1. Without a checker the splash starts in Awake. With one, CheckTime runs when
 * OnDateChecked fires and either starts the splash or shows a message in _text. EN chooses between
 * loading after 5 seconds and first setting the ALLAREN animator bool on the BLACKSCREEN object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SplashScreenTimer : MonoBehaviour {
	[SerializeField]
	private bool EN;
	private Animator anim; 
	[SerializeField]
	private TimeProtectorScript _timeChecker;
	[SerializeField]
	private Text _text;

	void Awake () 
	{
		if(_timeChecker == null)
		{
			LoadSplashScreen();
		}
		else
		{
			_timeChecker.OnDateChecked+=CheckTime;		
		}
	}

	private void CheckTime(bool available)
	{
		if(available)
		{
			LoadSplashScreen();
		}
		else
		{
			// A scene name containing PL picks the Polish message, and any other scene gets the
			// English one.
			if( Application.loadedLevelName.Contains("PL"))
				_text.text = "Wersja recenzencka działa do 5. listopada 2015.\nJeśli gra nie odpala się przed tą datą – sprawdź połączenie z internetem.";
			else 
				_text.text = "Remember, remember – the 5th of November.\nIf the build doesn't work before that date - please check your internet connection.";
		}
	}
	
	private void LoadSplashScreen () 
	{
		anim = GameObject.FindGameObjectWithTag("BLACKSCREEN").GetComponent<Animator>();
		
		if(!EN)
		{
			StartCoroutine(LoadMenu());
		}
		else
		{
			StartCoroutine(LoadAllaren());
		}
	}

	IEnumerator LoadMenu()
	{
		yield return new WaitForSeconds (5);		
		Application.LoadLevel (1);
	}
	
	IEnumerator LoadAllaren()
	{
		yield return new WaitForSeconds (5);
		anim.SetBool("ALLAREN",true);
		
		// 3.2 seconds leaves time for the ALLAREN animation before scene 1 loads.
		yield return new WaitForSeconds (3.2f);
		Application.LoadLevel (1);
	}
	
	
}
