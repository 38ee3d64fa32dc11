/*
 * Four paint operations: Add, Subtract, Set and Multiply.
 */
using UnityEngine;

public enum MegaPaintMode
{
	Add,
	Subtract,
	Set,
	Multiply
}
