/*
 * Holds a panel reference for the inspector; Start and Update are empty.
 */
using UnityEngine;

public class MoveCam : MonoBehaviour
{

	public Transform GuiElementPanel;
	
	void Start ()
	{
			
	}
	
	void Update ()
	{
		
	}	
}
