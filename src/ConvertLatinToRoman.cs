/*
 * Builds a stage label from Roman numeral letter images: Awake converts the loaded level index
 * minus two to numeral letters, lays out one prefab per letter left to right inside the stage
 * rect, places the completed label after them and resizes the stage to fit.
 */
using UnityEngine;

public class ConvertLatinToRoman : MonoBehaviour{

	private string[] romanLetters;
	private float stageWidth;
	private float gapWidth;
	private float letterWidth;
	private float completedWidth;
	private float totalWidth;


	private RectTransform stageRect;
	private RectTransform completedRect;

	private void Awake () {
		stageRect = transform.Find("Stage Completed").GetComponent<RectTransform>();
		completedRect = stageRect.transform.Find("Completed").GetComponent<RectTransform>();
		stageWidth = 230f;
		gapWidth = 8f;
		completedWidth = 320f;
		totalWidth = stageWidth + gapWidth;
		romanLetters = IntegerToRomanNumeral(Application.loadedLevel-2);
		GenerateLetterObjects(romanLetters);
	}

	/// <summary>
	/// Each letter is placed at the running totalWidth, which starts at 238 and grows by the
	/// letter's preferred width; for example two letters 40 wide sit at 238 and 278, Completed
	/// lands at 334 and the stage becomes 654 wide.
	/// </summary>
	private void GenerateLetterObjects(string[] s){
		GameObject[] letters = new GameObject[s.Length];
		for(int i=0;i<s.Length;i++){
			letters[i] = (GameObject)Instantiate(Resources.Load("Prefabs/"+s[i]), Vector3.zero, Quaternion.identity);
			letters[i].transform.SetParent(stageRect.transform,false);
			letterWidth = letters[i].GetComponent<UnityEngine.UI.Image>().preferredWidth;
			letters[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(totalWidth,6f,0f);
			totalWidth += letterWidth;
		}
		totalWidth += gapWidth*2;
		completedRect.anchoredPosition = new Vector3(totalWidth,-1f,0f);
		totalWidth += completedWidth;
		stageRect.sizeDelta = new Vector3(totalWidth,100f);
	}

	/// <summary>
	/// Greedy subtraction using only L, XL, X, IX, V, IV and I, with count tracking the string
	/// length; 14 gives "XIV" split into three one-letter strings, and zero or negative input gives
	/// an empty array.
	/// </summary>
	private string[] IntegerToRomanNumeral(int input){
		int count = 0;
		string s;

		s = string.Empty;

		while (input >= 50) {
			s += "L";
			input = input - 50;
			count++;
		}
		while (input >= 40) {
			s+= "XL";
			input = input - 40;
			count++;
			count++;
		}
		while (input >= 10) {
			s += "X";
			input = input - 10;
			count++;
		}
		while (input >= 9) {
			s+= "IX";
			input = input - 9;
			count++;
			count++;
		}
		while (input >= 5) {
			s += "V";
			input = input - 5;
			count++;
		}
		while (input >= 4) {
			s += "IV";
			input = input - 4;
			count++;
			count++;
		}
		while (input >= 1) {
			s += "I";
			input = input - 1;
			count++;
		}

		string[] letters = new string[count];
		for(int i=0;i<count;i++){
			letters[i] = s.Substring(i,1);
		}
		return letters;
	}
}
