/*
 * Tracks a duplicate-free set of dynamic obstacles and, on ClearBlock, asks each one to unmask
 * itself for this transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class ApexDeactiveWhileOnLadder : MonoBehaviour
{
    private List<AddDynamicObstacle> listaDynamic = new List<AddDynamicObstacle>();

    public void AddBlock(AddDynamicObstacle _addDynamic)
    {
        // The Contains check keeps each obstacle listed once, so ClearBlock calls it once.
        if (!listaDynamic.Contains(_addDynamic))
        {
            listaDynamic.Add(_addDynamic);
        }
    }

    public void RemoveBlock(AddDynamicObstacle _addDynamic)
    {
        listaDynamic.Remove(_addDynamic);
    }


    public void ClearBlock()
    {
        // Entries stay in the list after this call and are removed only through RemoveBlock.
        foreach (AddDynamicObstacle addDynamic in listaDynamic)
        {
            addDynamic.unMaskFormLadder(transform);
        }
    }

}
