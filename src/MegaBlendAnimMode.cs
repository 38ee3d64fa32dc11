/*
 * Two blend modes: Replace or Additive.
 */
using UnityEngine;

public enum MegaBlendAnimMode
{
	Replace,
	Additive
}
