/*
 * Shows or hides each checkpoint's info panel and tower from saved level points. Start collects
 * and orders the level markers, then a coroutine shows panel i and tower i only while checkpoint
 * i's level has no points, the level before it has some, and checkPointsForCheckpoint finds too
 * few points.
 */
using UnityEngine;
using System.Collections;

public class CheckPointInfo : MonoBehaviour {
	[SerializeField]
	private GameObject[] infoPanel;
	private MapsPoints[] _CubePoints;
	[SerializeField]
	private int[] _minimumPointForCheckPoint;
	[SerializeField]
	private GameObject[] _InfoTowers;
	public int [] afterCheckPointLevels;
	
	void Start () 
	{
		_CubePoints = FindObjectsOfType<MapsPoints> ();	
		// Sorting by levelNo makes index n-1 hold level n, which every lookup below relies on.
		System.Array.Sort(_CubePoints, delegate(MapsPoints m1, MapsPoints m2) {
			return m1.levelNo.CompareTo(m2.levelNo);	
		});	
		StartCoroutine (initialize ());

	}

	IEnumerator initialize()
	{
		yield return null;
		for (int i = 0; i < afterCheckPointLevels.Length; i++) 
		{
			// Each afterCheckPointLevels entry must be at least 2, because the level before it is
			// read as well.
			if(PlayerPrefs.GetInt(_CubePoints[afterCheckPointLevels[i]-1].LevelPoints.ToString().Substring(6))==0)
			{
				if(PlayerPrefs.GetInt(_CubePoints[ afterCheckPointLevels[i]-2].LevelPoints.ToString().Substring(6))>0)
				{
					if(checkPointsForCheckpoint(i) == false)
					{
						infoPanel[i].transform.gameObject.SetActive(true); 
						_InfoTowers[i].SetActive(true);

					}
					else{
						infoPanel[i].transform.gameObject.SetActive(false);
						_InfoTowers[i].SetActive(false);
					}
				}
				else
				{
					infoPanel[i].transform.gameObject.SetActive(false);
					_InfoTowers[i].SetActive(false);
				}
				
			}
			else
			{
				infoPanel[i].transform.gameObject.SetActive(false);
				_InfoTowers[i].SetActive(false);
			}
				
				
		}
		
	}

	/// <summary>
	/// For afterCheckPointLevels {5, 10}, checkpoint 0 sums indices 0 to 2 (levels 1 to 3) and
	/// checkpoint 1 sums indices 4 to 7 (levels 5 to 8). The level just before each checkpoint is
	/// not counted.
	/// </summary>
	bool checkPointsForCheckpoint(int checkPointIndex){

		bool result = false;
		int pointsSum = 0;
		string nameToSubstringPoints;
		if(checkPointIndex == 0)
		{
			for(int i = 0; (i <  afterCheckPointLevels[checkPointIndex]-2); i++)
			{
			
				nameToSubstringPoints = _CubePoints[i].LevelPoints.ToString();
				pointsSum = pointsSum + PlayerPrefs.GetInt(nameToSubstringPoints.Substring(6));
			}
		}

		else
		{
			for(int i = afterCheckPointLevels [checkPointIndex-1]-1; (i <  afterCheckPointLevels[checkPointIndex]-2); i++)
			{

				nameToSubstringPoints = _CubePoints[i].LevelPoints.ToString();
				pointsSum = pointsSum + PlayerPrefs.GetInt(nameToSubstringPoints.Substring(6));
			}
		}

        if (pointsSum >=_minimumPointForCheckPoint[checkPointIndex] )
			result = true;

		
		return result;

	}


}
