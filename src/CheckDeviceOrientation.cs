/*
 * Fits the camera to the device and board. Awake takes the first three characters of the device
 * model and the board size from the tagged game board, widens the field of view once for one model
 * prefix, then sets the local position. ChangeOrientation can be called again later to reapply a
 * position that depends only on the model prefix.
 */
using UnityEngine;

public class CheckDeviceOrientation : MonoBehaviour {

    private string device;
    private Camera cam;
    private int size;
    

    void Awake() {
        device = SystemInfo.deviceModel;
        device = device.Substring(0, 3);
        cam = GetComponent<Camera>();
        size = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoardScript>().boardSize;
        // Set once here: SetCameraFOV widens the current FOV, so a repeat on rotation would add up.
        cam.fieldOfView = SetCameraFOV(device, size);
        
        ChangeOrientation();
    }

    public void ChangeOrientation () {
        transform.localPosition = SetCameraPosition(device, size);
    }

    private float SetCameraFOV(string model, int boardSize) {
        float newFOV = cam.fieldOfView;
        float camOffset = 0.0f;

        // Size 3 narrows the view by 2, sizes 4 and 5 widen it by 3, and 6 or any other size
        // widens it by 7.
        switch (boardSize) {
            case 3:
                camOffset = -2.0f;
                break;
            case 4:
                camOffset = 3.0f;
                break;
            case 5:
                camOffset = 3.0f;
                break;
            case 6:
                camOffset = 7.0f;
                break;
            default:
                camOffset = 7.0f;
                break;
        }

        // Only the "iPh" prefix gets the offset, and it also sets the shared isiPhone flag that
        // other scripts read.
        if (model == "iPh") {
            PublicStatics.isiPhone = true;
            newFOV += camOffset;
        }

        return newFOV;
    }

    private Vector3 SetCameraPosition(string model, int boardSize) {
        // Any model other than the two listed keeps its current local position.
        Vector3 newPosition = transform.localPosition;

        switch (model) {
            case "iPh":
                newPosition = new Vector3(-1.7f, 33.5f, 57.0f);
                break;
            case "iPa":
                newPosition = new Vector3(-1.48f, 26.6f, 45.5f);
                break;
        }

        return newPosition;
    }
}
