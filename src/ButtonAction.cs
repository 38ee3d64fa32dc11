/*
 * Logs an error on Awake that points to LiftControllerScript or CageControllerScript instead.
 */
using Apex.Common;
using Apex.WorldGeometry;
using UnityEngine;

public class ButtonAction : MonoBehaviour
{
    private void Awake()
    {
        Debug.LogError("Nie uzywaj tego skryptu. Dla windy uzyj LiftControllerScript, dla klatki uzyj CageControllerScript.");
    }
}
