/*
 * Two normal calculation choices: Unity or Mega.
 */
using UnityEngine;

public enum MegaNormalMethod
{
	Unity,
	Mega
}
