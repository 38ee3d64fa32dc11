// Replaces part of Mega-Fiers: MegaModifyObject, the modifier stack on a mesh object.

/// <summary>Switches the modifiers on its object (MegaWorldPathDeform) on and off through
/// <see cref="MegaModifiers.Enabled"/>.</summary>
public class MegaModifyObject : MegaModifiers
{
}
