/*
 * Two curve types: Bezier or Hermite.
 */
using UnityEngine;

public enum MegaMorphAnimType
{
	Bezier,
	Hermite
}
