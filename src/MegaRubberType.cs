/*
 * Four presets plus Custom: soft and hard rubber, jelly and latex.
 */
using UnityEngine;

public enum MegaRubberType
{
	Custom,
	SoftRubber,
	HardRubber,
	Jelly,
	SoftLatex
}
