// Replaces part of Mega-Fiers: MegaSpline, named only as a type by SnakeMegaFiers (the knots live in MegaShape.points).
public class MegaSpline
{
}
