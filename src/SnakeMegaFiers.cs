/*
 * Holds a shape object and a spline list; Start and Update are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnakeMegaFiers : MonoBehaviour {



	public GameObject shape;


	List<MegaSpline> splineList;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
