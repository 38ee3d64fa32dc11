/*
 * Serializable group of three inspector-set numbers, read-only through properties.
 * PlayerControllerScript holds one of these for climbing up and one for climbing down.
 */
using UnityEngine;
using System;

[Serializable]
public class ClimbLadderData
{
    [SerializeField]
    private float _closerToLadderOffset;
    public float CloserToLadderOffset { get { return _closerToLadderOffset; } }

    [SerializeField]
    private float _heightOffset;
    public float HeightOffset { get { return _heightOffset; } }


    [SerializeField]
    private float _finalDelay;
    public float FinalDelay { get { return _finalDelay; } }
}
