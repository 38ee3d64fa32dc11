/*
 * Abstract base for components that a button activates and deactivates.
 */
using UnityEngine;

public abstract class AActivateBlockScript : MonoBehaviour
{
    public abstract void Activate(ActivationButtonScript button);
    public abstract void Deactivate(ActivationButtonScript button);
}
