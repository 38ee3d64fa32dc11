/*
 * Three choices: alter the offset, the scale, or both.
 */
using UnityEngine;

public enum MegaAlter { Offset, Scale, Both };
