using UnityEngine;
using System.Collections;

public class TimeProtectorScript : MonoBehaviour {
	public delegate void DateCheckHandler(bool available);
	public DateCheckHandler OnDateChecked = (bool a)=>{};

	// Co w sobie zawiera url ? url do strony: /timer.php
	[SerializeField]
	private string url = "http://studio.example/timer.php";
	
	// Co do czego jest ten timestamp? Timestamp, to czas do ktorego nie chcemy, aby klient mial dostep. Po tym datum aplikacja zostanie wyciszona. Timestamp licz: http://www.epochconverter.com
	[SerializeField]
	[Tooltip("Tutaj wpisujemy timestamp. Na tej stronie: http://www.epochconverter.com mozna go wygenerowac.")]
	private double _timestamp = 1446379200f;
	


	void Start (){
		StartCoroutine(CheckDate());
	}
	
	IEnumerator CheckDate(){
		WWW www = new WWW( url );
		yield return www;
		
		// A network failure counts as unavailable, just like a late date.
		if(!string.IsNullOrEmpty(www.error)) {
			print("connection error: " + www.error);
			OnDateChecked (false);
		}else{
			double timestamp = 0;
			
			// The server body must be a plain number; anything else makes the demo unavailable.
			if(!double.TryParse(www.text, out timestamp)) {
				print("parse error");
				OnDateChecked (false);
			}else if(timestamp > _timestamp) {
				print("demo unavailable");
				OnDateChecked (false);
			}else{
				print("demo available");
				OnDateChecked (true);
			}
		}
	}
}
