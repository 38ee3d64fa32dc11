/*
 * Sets the canvas scaler's width/height match to 0.4 when the shared isiPhone flag is set, checked
 * in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeHUD_UIScaler : MonoBehaviour {

    private CanvasScaler hud;

    void Awake() {
        hud = GetComponent<CanvasScaler>();
    }

    void Start() {
        if(PublicStatics.isiPhone) {
            hud.matchWidthOrHeight = 0.4f;
        }
    }
}
