/*
 * Adjusts the HUD canvas layout for iPhone and hides the result panels at start. Awake caches the
 * CanvasScaler before Start uses it. Start looks up the four panels as direct children and applies
 * the iPhone-only resolution, offsets and scales. It then deactivates the paused, success, failed
 * and halftone panels on every device.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_scaler : MonoBehaviour
{
    CanvasScaler hud;

    Transform pausedPanel;                  //panels
    Transform successPanel;
    Transform failedPanel;
    Transform halftonePanel;
    RectTransform failedButtons;

    RectTransform flutePanel;               //success panel UI changes
    RectTransform stageCompleted;
    RectTransform shareButton;
    RectTransform bigScore;

	void Awake ()
    {
        hud = GetComponent<CanvasScaler>();
	}
	void Start ()
    {
        failedPanel = transform.FindChild("FailedPanel");
        successPanel = transform.FindChild("SuccessPanel");
        pausedPanel = transform.FindChild("PausedPanel");
        halftonePanel = transform.FindChild("Halftone");

        if (PublicStatics.isiPhone)
        {
            // A matchWidthOrHeight of 0.6 weights the scale 40% by width and 60% by height against
            // the 1536 x 790 reference.
            hud.referenceResolution = new Vector2(1536f, 790f);
            hud.matchWidthOrHeight = 0.6f;

            RectTransform[] allObjects = hud.gameObject.GetComponentsInChildren<RectTransform>();

            foreach(RectTransform x in allObjects)
            {
                // Moves children of HUD-named parents down 25 units, skipping the Canvas1 tag and
                // the Halftone, TutorialPanel, FailedPanel and Matte objects.
                if (x.gameObject.tag != "Canvas1" && x.transform.parent.name.Contains("HUD") && x.gameObject.name != "Halftone" && x.gameObject.name != "TutorialPanel" && x.gameObject.name != "FailedPanel" && !x.gameObject.name.Contains("Matte") )
                {
                    x.anchoredPosition = new Vector2(x.anchoredPosition.x, x.anchoredPosition.y-25);
                }
                // Raises PauseButtonPanel 25 units; if it also passed the check above, the two
                // moves cancel and it stays in place.
                if (x.gameObject.name == "PauseButtonPanel")
                {
                    x.anchoredPosition = new Vector2(x.anchoredPosition.x, x.anchoredPosition.y + 25);
                }
                if(x.gameObject.name == "TutorialPanel")
                {
                    x.anchoredPosition = new Vector2(x.anchoredPosition.x, x.anchoredPosition.y - 10);
                    x.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
                }
            }

            // These lookups need successPanel to contain flutePanel, timeScore/Stage Completed,
            // timeScore/bigScore and buttons/share, or Start throws before the panels are hidden.
            flutePanel = successPanel.Find("flutePanel").GetComponent<RectTransform>();
            stageCompleted = successPanel.Find("timeScore").Find("Stage Completed").GetComponent<RectTransform>();
            bigScore = successPanel.Find("timeScore").Find("bigScore").GetComponent<RectTransform>();           
            bigScore.gameObject.GetComponent<Text>().fontSize = 160;
            shareButton = successPanel.Find("buttons").Find("share").GetComponent<RectTransform>();

            stageCompleted.anchoredPosition = new Vector2(stageCompleted.anchoredPosition.x, stageCompleted.anchoredPosition.y - 40f);
            bigScore.anchoredPosition = new Vector2(bigScore.anchoredPosition.x, bigScore.anchoredPosition.y-14f);
            shareButton.anchoredPosition = new Vector2(shareButton.anchoredPosition.x, shareButton.anchoredPosition.y + 350f);
            halftonePanel.localScale = new Vector3(2f, 1f, 1f);

            // Screens under 1000 pixels high raise the share button another 58 units (408 in
            // total) and shrink the flute panel to 0.65 instead of 0.68.
            if (Screen.height < 1000)
            {
                print("ip4"); 
                shareButton.anchoredPosition = new Vector2(shareButton.anchoredPosition.x, shareButton.anchoredPosition.y + 58f);
                flutePanel.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
            }
            else
            {
                flutePanel.transform.localScale = new Vector3(0.68f, 0.68f, 0.68f);
            }

        }

        pausedPanel.gameObject.SetActive(false);
        successPanel.gameObject.SetActive(false);
        failedPanel.gameObject.SetActive(false);
        halftonePanel.gameObject.SetActive(false);
	}
}
