/*
 * Shows a level's time and the best time as m:ss text. Awake finds the child labels and hides the
 * highscore label. SetTimeScore then fills the big label and either shows the previous best or,
 * when there is none, swaps the small label group for the highscore label. Separate helpers split
 * a time into four digit strings and spawn digit prefabs laid out around a colon.
 */
using UnityEngine;

public class DisplayTimeScore : MonoBehaviour {
	private string[] digits;
	private Transform colon;
	private Transform smallColon;
	private Transform yourBest;
	private Transform highscore;
	private Transform dash;

	private UnityEngine.UI.Text smallScore;
	private UnityEngine.UI.Text bigScore;

	private void Awake () {
		yourBest = transform.Find("yourBest").transform;
		highscore = transform.Find("highscore").transform;
		highscore = transform.Find("highscore").transform;
		highscore = transform.Find("highscore").transform;
		dash = transform.Find("dash").transform;
		highscore.gameObject.SetActive(false);
		smallScore = transform.Find("smallScore").GetComponent<UnityEngine.UI.Text>();
		bigScore = transform.Find("bigScore").GetComponent<UnityEngine.UI.Text>();
	}

	public void SetTimeScore(float t, float bestTime){
		bigScore.text = ConvertTimeScore(t);
		// A zero best time is treated as no previous best, and the new highscore text is shown
		// instead.
		if(bestTime != 0){
		    smallScore.text = ConvertTimeScore(bestTime);
		}
		else{
			DisplayHighScoreTxt();
		}
	}

	private void DisplayHighScoreTxt(){
		smallScore.gameObject.SetActive(false);
		yourBest.gameObject.SetActive(false);
		dash.gameObject.SetActive(false);
		highscore.gameObject.SetActive(true);
	}

	/// <summary>
	/// Seconds are truncated to whole numbers first; 7.9 gives "0:07", 42 gives "0:42", and 125
	/// gives seconds 5 and minutes (125-5)/60 = 2, so "2:05".
	/// </summary>
	private string ConvertTimeScore(float t){
		string s = string.Empty;
		t = (int)t;
		string ts = t.ToString();
		if(t < 10f){
			s = "0:0"+ts.Substring(0,1);
		}else if(t < 60f){
			s = "0:"+ts.Substring(0,2);
		}else{
			int seconds = (int)(t%60);
			t -= seconds;
			t/=60;
			ts = t.ToString();
			if(t<10f) s=  ts.Substring(0,1);
			else s = ts.Substring(0,2);
			ts = seconds.ToString();
			if(seconds < 10) s+=":0"+ts.Substring(0,1);
			else s+=":"+ts.Substring(0,2);
		}
		return s;
	}

	/// <summary>
	/// Returns minutes and seconds as four single-digit strings, tens of minutes first, padding
	/// with "0"; 125 gives 0, 2, 0, 5.
	/// </summary>
	private string[] ConvertTimeScoreOld(float t){
		digits = new string[4];
		t = (int)t;
		string ts = t.ToString();
		if(t < 10f){
			for(int i=0;i<3;i++) digits[i] = "0";
			digits[3] = ts.Substring(0,1);//seconds
		}else if(t < 60f){
			for(int i=0;i<2;i++) digits[i] = "0";
			digits[2] = ts.Substring(0,1);//seconds
			digits[3] = ts.Substring(1,1);//seconds
		}else{
			int seconds = (int)(t%60);
			t -= seconds;
			t/=60;
			ts = t.ToString();
			if(t<10f){digits[0] = "0";digits[1] = ts.Substring(0,1);}//minutes
			else{digits[0] = ts.Substring(0,1);digits[1] = ts.Substring(1,1);}//minutes
			ts = seconds.ToString();
			if(seconds < 10){digits[2] = "0";digits[3] = ts.Substring(0,1);}//seconds
			else{digits[2] = ts.Substring(0,1);digits[3] = ts.Substring(1,1);}//seconds
		}
		return digits;
	}

	/// <summary>
	/// Loads one "Prefabs/big_" prefab per digit, puts digits 0 and 1 at 70 and 155 units left of
	/// the colon and digits 2 and 3 at 70 and 155 units right, all 7 units lower.
	/// </summary>
	private void GenerateDigitObjects(string[] s){
		GameObject[] digits = new GameObject[s.Length];
		for(int i=0;i<s.Length;i++){
			digits[i] = (GameObject)Instantiate(Resources.Load("Prefabs/big_"+s[i]), Vector3.zero, Quaternion.identity);
			digits[i].transform.SetParent(transform,false);
		}
		float fontWidth = 85f;
		for(int i=0;i<2;i++){
			digits[i].GetComponent<RectTransform>().localPosition = colon.localPosition - new Vector3((i+1)*fontWidth-15f,7f,0f);
		}
		for(int i=2;i<4;i++){
			digits[i].GetComponent<RectTransform>().localPosition = colon.localPosition + new Vector3((i-1)*fontWidth-15f,-7f,0f);
		}
	}

	/// <summary>
	/// Same layout with the "sm_" prefabs around the small colon: offsets of 16 and 36 units on
	/// either side, 1 unit higher.
	/// </summary>
	private void GenerateSmallDigitObjects(string[] s){
		GameObject[] digits = new GameObject[s.Length];
		for(int i=0;i<s.Length;i++){
			digits[i] = (GameObject)Instantiate(Resources.Load("Prefabs/sm_"+s[i]), Vector3.zero, Quaternion.identity);
			digits[i].transform.SetParent(transform,false);
		}
		float fontWidth = 20f;
		for(int i=0;i<2;i++){
			digits[i].GetComponent<RectTransform>().localPosition = smallColon.localPosition - new Vector3((i+1)*fontWidth-4f,-1f,0f);
		}
		for(int i=2;i<4;i++){
			digits[i].GetComponent<RectTransform>().localPosition = smallColon.localPosition + new Vector3((i-1)*fontWidth-4f,1f,0f);
		}
	}
}
