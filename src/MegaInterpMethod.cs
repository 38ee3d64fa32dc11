/*
 * Three interpolation choices: None, Linear or Bez.
 */
using UnityEngine;

public enum MegaInterpMethod
{
	None,
	Linear,
	Bez
}
