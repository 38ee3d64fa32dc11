// Replaces part of Mega-Fiers: MegaBox3, named only as a type by MegaModContext.
public class MegaBox3
{
}
