/*
 * Three modes: Attract, Repulse and Rotate.
 */
using UnityEngine;

public enum MegaAttractType
{
	Attract,
	Repulse,
	Rotate
}
