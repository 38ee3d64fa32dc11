/*
 * Also runs in edit mode: when the component starts, each child swipeBox gets rounded local x and
 * z with y fixed at 0.5, and each new position is printed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SnapBlocksInEditorMode : MonoBehaviour {
    private swipeBox[] blocks;
    private Transform t;
    private Vector3 pos;

    // Use this for initialization
    void Start () {
        blocks = GetComponentsInChildren<swipeBox>();
        foreach(swipeBox block in blocks) {
            t = block.GetComponent<Transform>();
            pos = t.localPosition;
            pos = new Vector3(Mathf.Round(pos.x), 0.5f, Mathf.Round(pos.z));
            print(pos);
            t.localPosition = pos;
        }
    }
}
