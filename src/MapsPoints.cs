/*
 * Styles one level marker from its saved PlayerPrefs state. Start picks the point and stair
 * materials from the stored value and writes levelNo into the sibling LvlNum text. It also records
 * whether the level is locked, which IsLevelLocked exposes.
 */
using UnityEngine;

public class MapsPoints : MonoBehaviour
{
	public GameManager.GlobalLevelsNames LevelPoints;
	public int levelNo;

	private Material _properPointsMaterial;
	private Material _properStairMaterial;
	private bool _levelLocked;

	void Start ()
	{	
		SetPointsMaterial();
		
		transform.parent.FindChild("LvlNum").GetComponent<TextMesh>().text = levelNo.ToString();
	}

	public bool IsLevelLocked
	{
		get
		{
			return _levelLocked;
		}
	}
		
	void SetPointsMaterial()
	{
		// Menu entries keep their current materials and stay unlocked.
		if(LevelPoints != GameManager.GlobalLevelsNames.Menu)
		{
			_properStairMaterial = Resources.Load("Materials/unlockedLevel") as Material;
			
			// The values -10 and -1 and scores 1 to 3 each have their own material. Any other
			// value, including the 0 that GetInt returns for a missing key, marks the level
			// locked.
			switch(PlayerPrefs.GetInt(LevelPoints.ToString().Substring(6)))
			{
			case -10:
				_properPointsMaterial = Resources.Load("Materials/MapPointsLvlNew") as Material;
				break;
			case -1:
				_properPointsMaterial = Resources.Load("Materials/MapPointsLvlOpen") as Material;
				break;
			case 1:
				_properPointsMaterial = Resources.Load("Materials/MapPointsLvlPoint1") as Material;
				break;
			case 2:
				_properPointsMaterial = Resources.Load("Materials/MapPointsLvlPoint2") as Material;
				break;
			case 3:
				_properPointsMaterial = Resources.Load("Materials/MapPointsLvlPoint3") as Material;
				break;
			default:
				_properPointsMaterial = Resources.Load("Materials/MapPointsLvlLocked") as Material;
				_properStairMaterial = Resources.Load("Materials/lockedLevel") as Material;
				transform.parent.FindChild("LvlNum").GetComponent<MeshRenderer>().material.color = new Color(0.48f,0.49f,0.7f,1f);

				_levelLocked = true;
				
				break;
			}
			
			GetComponent<Renderer>().material = _properPointsMaterial;
			transform.parent.FindChild("Cube").GetComponent<Renderer>().material = _properStairMaterial;
		}
	}
}
