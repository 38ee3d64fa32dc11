/*
 * Lists four integrators: Euler, two Verlet variants and MidPoint.
 */
using UnityEngine;

public enum MegaIntegrator
{
	Euler,
	Verlet,
	VerletTimeCorrected,
	MidPoint
}
