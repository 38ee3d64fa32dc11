/*
 * Two easing choices: Linear or Sine.
 */
using UnityEngine;

public enum MegaShapeEase
{
	Linear,
	Sine
}
