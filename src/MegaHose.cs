/*
 * Declares two enums: four smoothing modes and the shapes Round, Rectangle and DSection.
 */
using UnityEngine;

public enum MegaHoseSmooth
{
	SMOOTHALL,
	SMOOTHNONE,
	SMOOTHSIDES,
	SMOOTHSEGS,
}

public enum MegaHoseType
{
	Round,
	Rectangle,
	DSection
}
