/*
 * A purchase popup that hides itself on Start and swaps the buy button sprite when _isAmazon is
 * set. ShowPopup and HidePopup toggle the popup and set PublicStatics.matteSceneisPlaying to
 * match. Escape closes it only while that flag is true. BuyUrl closes it and opens the store link
 * for _appId.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyPopupScript : MonoBehaviour {
    [SerializeField]
    private bool _isAmazon;

    [SerializeField]
    private Sprite _amazonButtonImage;

    [SerializeField]
    private Image _buyButtonImage;

    [SerializeField]
    private string _appId = "com.example.app";

    [SerializeField]
    private float _screenResolutionScale = 7f;

	void Start () {
        // Widens the canvas reference width to 1300 once ScreenSize reaches _screenResolutionScale
        // (7 by default). Only x changes, so the reference height is kept.
        if (DisplayMetricsAndroid.ScreenSize >= _screenResolutionScale)
        {
            Vector2 tmp = this.GetComponent<CanvasScaler>().referenceResolution;
            tmp.x = 1300;
            this.GetComponent<CanvasScaler>().referenceResolution = tmp;
        }
        this.gameObject.SetActive(false);

        if (_isAmazon) 
        {
            _buyButtonImage.sprite = _amazonButtonImage;
        }
	}

    void Update()
    {
        if(PublicStatics.matteSceneisPlaying)
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HidePopup();
        }
    }

	public void ShowPopup () {
        PublicStatics.matteSceneisPlaying = true;
        this.gameObject.SetActive(true);
	}

    public void HidePopup()
    {
        PublicStatics.matteSceneisPlaying = false;
        this.gameObject.SetActive(false);
    }

    public void BuyUrl () {
        HidePopup();
        if (_isAmazon)
        {
            Application.OpenURL(string.Format("amzn://apps/android?p={0}", _appId));
            return;
        }
        Application.OpenURL(string.Format("market://details?id={0}", _appId));
    }
}
