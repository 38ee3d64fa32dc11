/*
 * Returns the serialized SortOrder as sortOrderPriority, so the inspector sets this raycaster's
 * ordering.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldRaycaster : GraphicRaycaster {
    [SerializeField]
    private int SortOrder;

    public override int sortOrderPriority
    {
        get
        {
            return SortOrder;
        }
    }
}
