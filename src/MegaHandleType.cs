/*
 * Two handle kinds: Position or Free.
 */
using UnityEngine;

public enum MegaHandleType
{
	Position,
	Free,
}
