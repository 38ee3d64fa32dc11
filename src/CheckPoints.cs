/*
 * Reads the saved scores of a run of consecutive level markers and shows their sum on this
 * object's children as point meshes, three points per child. Awake calls FillLevelPoints once. It
 * finds each marker's MapsPoints under the object named LEVELE and loads that level's score from
 * PlayerPrefs. It then walks the scores, keeping a running total and the index of the child being
 * filled.
 */
using UnityEngine;

public class CheckPoints : MonoBehaviour
{
	[SerializeField]
	private int CheckPointStartBlock;

	[SerializeField]
	private int CheckPointLength;
	
	private int[] _levelPoints;
	private Material _properPointsMaterial;
	private int _currentTransformChild;
	private int _currentTotalPoints;
	private bool _pointsMeshWasChanged;
	
	void Awake()
	{
		FillLevelPoints();	
	}
	
	void FillLevelPoints()
	{
		_levelPoints = new int[CheckPointLength];
		
		for(int i = 0; i < CheckPointLength; i++)
		{
			// The key is the level enum's name without its first six characters, the same key
			// MapsPoints reads; a missing key counts as 0.
			string fullNameOfPointsLevel = GameObject.Find("LEVELE").transform.GetChild(CheckPointStartBlock + i).gameObject.GetComponentInChildren<MapsPoints>().LevelPoints.ToString();
			
			if(PlayerPrefs.HasKey(fullNameOfPointsLevel.Substring(6)))
			{
				_levelPoints[i] = PlayerPrefs.GetInt(fullNameOfPointsLevel.Substring(6));
			}
			else
			{
				_levelPoints[i] = 0;
			}
		}
		
		for(int i = 0; i < _levelPoints.Length; i++)
		{
			// Scores of zero or below, such as the -1 and -10 states, add nothing and leave the
			// current child unchanged.
			if(_levelPoints[i] > 0)
			{
				_currentTotalPoints += _levelPoints[i];
				
				// Going past three completes the current child and carries the remainder. For
				// example, scores 2 then 2: child 0 gets Point2, then the total of 4 sets child 0
				// to Point3 and leaves 1 for child 1.
				if(_currentTotalPoints > 3)
				{
					if(!_pointsMeshWasChanged)
					{
						if(transform.childCount > _currentTransformChild)
						{
							transform.GetChild(_currentTransformChild).transform.FindChild("Points").GetComponent<Renderer>().material = Resources.Load("Materials/MapPointsLvlPoint3") as Material;
						}
					}
					else
					{
						transform.GetChild(_currentTransformChild - 1).transform.FindChild("Points").GetComponent<Renderer>().material = Resources.Load("Materials/MapPointsLvlPoint3") as Material;
						_pointsMeshWasChanged = false;
					}
					
					_currentTransformChild++;
					_currentTotalPoints -= 3;
				}
				
				switch(_currentTotalPoints)
				{
				case 1:
					_properPointsMaterial = Resources.Load("Materials/MapPointsLvlPoint1") as Material;
					break;
				case 2:
					_properPointsMaterial = Resources.Load("Materials/MapPointsLvlPoint2") as Material;
					break;
				case 3:
					_properPointsMaterial = Resources.Load("Materials/MapPointsLvlPoint3") as Material;
					break;
				}
				
				if(_currentTransformChild < transform.childCount)
					transform.GetChild(_currentTransformChild).transform.FindChild("Points").GetComponent<Renderer>().material = _properPointsMaterial;
				
				// Exactly three closes this child so the next score starts on a new one; the flag
				// records that the previous child is already full.
				if(_currentTotalPoints == 3)
				{
					_currentTotalPoints = 0;
					_currentTransformChild++;
					_pointsMeshWasChanged = true;
				}
				else
				{
					_pointsMeshWasChanged = false;
				}
			}
		}
	}
}
