/*
 * Shows the loaded scene's build index minus two as the stage number, so build index 5 displays 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetupSuccessPanel_JP : MonoBehaviour {
	
	private RectTransform stageRect;
	private Text stageNo;

	private void Awake() {
		stageRect = transform.Find("Stage Completed").GetComponent<RectTransform>();
		stageNo = stageRect.transform.Find("StageNo").GetComponent<Text>();

		var levelNo = Application.loadedLevel - 2;
		stageNo.text = levelNo.ToString();
	}
}
