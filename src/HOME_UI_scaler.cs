/*
 * On iPhone, moves the title, menu and settings UI elements up and changes the menu and settings
 * reference resolutions; the reset and confirmation panels are then hidden on every platform.
 * Awake caches the scalers and panels by child name, and Start uses them.
 */
using UnityEngine;
using UnityEngine.UI;

/* Rescales the buttons' positions to iPhone X */
public class HOME_UI_scaler : MonoBehaviour {
	private CanvasScaler title;
	private CanvasScaler menu;
	private CanvasScaler settings;
	private Transform resetPanel;
	private Transform confirmed;
	
	/// <summary>
	/// Each lookup uses an exact child name; ResetPanel and Confirmed are looked up only under
	/// PausedPanel.
	/// </summary>
	private void Awake() {
		title = transform.Find ("TITLE").GetComponent<CanvasScaler> ();
		menu = transform.Find ("MENU").GetComponent<CanvasScaler> ();
		settings = transform.Find ("PausedPanel").GetComponent<CanvasScaler> ();
		resetPanel = settings.transform.Find ("ResetPanel");
		confirmed = settings.transform.Find ("Confirmed");
	}

	private void Start() {
		if (PublicStatics.isiPhone) {
			RectTransform[] menu_contents = title.gameObject.GetComponentsInChildren<RectTransform>();
			foreach (RectTransform contents in menu_contents) {
				// GetComponentsInChildren also returns the title object's own RectTransform, so it
				// moves too; 5linia rises 16 units in all (10, then 6).
				contents.anchoredPosition = new Vector2(contents.anchoredPosition.x, contents.anchoredPosition.y + 10);
				if (contents.gameObject.name == "5linia") {
					contents.anchoredPosition = new Vector2(contents.anchoredPosition.x, contents.anchoredPosition.y + 6);
				}
            }
            
            menu.referenceResolution = new Vector2(768, 750);
            menu_contents = menu.gameObject.GetComponentsInChildren<RectTransform>();
			foreach (RectTransform contents in menu_contents) {
				if (contents.gameObject.name != "Image") {
					contents.anchoredPosition = new Vector2(contents.anchoredPosition.x, contents.anchoredPosition.y + 4);
				}
			}

			settings.referenceResolution = new Vector2(768, 645);
			menu_contents = settings.gameObject.GetComponentsInChildren<RectTransform> ();
			foreach (RectTransform contents in menu_contents) {
				// Elements whose parent is one of these slider parts keep their positions.
				if (contents.transform.parent.name != "Music Slider" && contents.transform.parent.name != "SFX Slider" && contents.transform.parent.name != "Fill Area" && contents.transform.parent.name != "Handle Slide Area") {
					contents.anchoredPosition = new Vector2 (contents.anchoredPosition.x, contents.anchoredPosition.y + 10);
				}
                // These fixed values replace the 10-unit shift just applied in the same pass.
                if (contents.gameObject.name == "version") {
                    contents.anchoredPosition = new Vector2(52, -161);
                    contents.sizeDelta = new Vector2(60, 70);
                }
				if (contents.transform.name == "ResetPanel") {
					contents.anchoredPosition = new Vector2 (0, -27.6f);
				}
				if (contents.transform.name == "Confirmed") {
					contents.anchoredPosition = new Vector2 (0f, -19.3f);
				}
			}
		}
		resetPanel.gameObject.SetActive (false);
		confirmed.gameObject.SetActive (false);
	}
}
