/*
 * Pressing A collects every descendant of the GameBoard-tagged object and swaps Standard materials
 * in opaque mode (_Mode 0) for a fade material. After that, each Update lerps their materials'
 * alpha toward zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class FadeOutScene : MonoBehaviour
{

	private bool _fadeOut;
	private Color _fadeOutColor;
	
	List<Transform> _allSceneElements = new List<Transform>();
	
	void  Update ()
	{
		if(_fadeOut)
			FadeOutSceneElements();
		if(Input.GetKeyDown(KeyCode.A))
			GenerateListOfElementsForChange(GameObject.FindGameObjectWithTag("GameBoard"));
	}
	
	void FadeOutSceneElements()
	{
		foreach(Transform o in _allSceneElements)
		{
			_fadeOutColor = o.GetComponent<Renderer>().sharedMaterial.color;
			_fadeOutColor.a = 0;
			// Writing sharedMaterial fades every renderer that uses this material, not only this
			// object.
			o.GetComponent<Renderer>().sharedMaterial.color = Color.Lerp(o.GetComponent<Renderer>().sharedMaterial.color, _fadeOutColor, Time.deltaTime*8f);
		}
	}
	
	List<GameObject> GenerateListOfElementsForChange(GameObject searchRoot)
	{
		List<GameObject> listElements = new List<GameObject>();
		
		foreach(Transform o in searchRoot.transform)
		{
			if(o.GetComponent<Renderer>().material.GetFloat("_Mode") == 0)
			{
				o.GetComponent<Renderer>().material = Resources.Load("Materials/NewPhysicsShaders/StandardField_Fade") as Material;
			}
			
			// The recursion adds a child's descendants before the child itself.
			GenerateListOfElementsForChange(o.gameObject);
			_allSceneElements.Add(o);
		}
		
		_fadeOut = true;
		return listElements;
	}
}
