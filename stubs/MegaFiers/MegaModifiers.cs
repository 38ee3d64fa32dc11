// Replaces part of Mega-Fiers: MegaModifiers, the base of a modifier stack (MegaModifyObject).
using UnityEngine;

/// <summary>The modifier stack on an object; the modifiers on that object act only while
/// <see cref="Enabled"/> is on.</summary>
public class MegaModifiers : MonoBehaviour
{
	public bool Enabled = true;
}
