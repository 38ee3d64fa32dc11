/*
 * Tells _monkey to advance each time this cube enters a new grid cell, with cells centred on odd
 * integer x and z. Update snaps the cube's position to that grid and compares the result with last
 * frame's cell. After WaitForTP moves the cube onto the followed unit, the next cell change goes
 * through DelayedMove and MoveNext(true) instead of MoveNext(false).
 */
using UnityEngine;
using System.Collections;

using Apex.Units;
using Apex.Steering.Components;
using Apex.Steering.Behaviours;

public class ChasingCube: MonoBehaviour
{
	public MonkeyChaseBehavior _monkey;

	private Vector3[] _positions;

	private int _counter;

	private float _AvgDist;

	public UnitComponent _followingUnit;
	public bool _wasTeleported;
	private SteerForPathComponent _followinUnitSFP;
	private float _teleportTimer;

	private bool _corutineInAction;
	public Vector3 roundedVector = Vector3.zero;
	/// <summary>
	/// Starts unequal to any value roundedVector can hold, so the first Update always counts as a
	/// cell change.
	/// </summary>
	private Vector3 lastRoundVec = Vector3.up;
	
	private void Awake()
	{
		this._counter = 0;
		this._positions = new Vector3[4];
		this._followinUnitSFP = _followingUnit.GetComponent<SteerForPathComponent>();

		// Starting on the followed unit makes the first cell the unit's own.
		this.transform.position = this._followingUnit.transform.position;
		_teleportTimer = 0;
		_corutineInAction = false;
	}
	
	private void Update()
	{
		MoveToCenterOfField(transform.position);
		if(roundedVector != lastRoundVec){
			if(!_wasTeleported && !_corutineInAction)
			{
				if(!_followinUnitSFP._isPortaling){
					this._monkey.MoveNext(false);
				}
			}
			else{

				StartCoroutine(DelayedMove(0.5f));
			}
		}
		// Clears the teleport flag one second after WaitForTP fired, unless a delayed move is
		// still pending.
		if(_wasTeleported && !_corutineInAction && Time.time - _teleportTimer >= 1){
			_wasTeleported = false;
		}
		lastRoundVec = roundedVector;
	}
	
	private bool IsOdd(int value)
	{
		return value % 2 != 0;
	}

	/// <summary>
	/// Rounds to the nearest odd integer: 2.3 rounds to 2, which is even and not above 2.3, so it
	/// becomes 3; 1.7 rounds to 2, which is above 1.7, so it becomes 1.
	/// </summary>
	private int GetRoundedOdd(float value){
		int newVal = (int)System.Math.Round(value, 0);
		if(IsOdd(newVal) == false)
		{
			if (newVal > value)
			{
				newVal--;
			}
			else
			{
				newVal++;
			}
		}
		return newVal;
	}

	private void MoveToCenterOfField(Vector3 _pointToMove)
	{
		// Reads this object's own SteerForPathComponent; while it portals, roundedVector keeps its
		// previous cell.
		if(!gameObject.GetComponent<SteerForPathComponent>()._isPortaling){
				roundedVector = new Vector3(GetRoundedOdd(_pointToMove.x), transform.position.y, GetRoundedOdd(_pointToMove.z));
		}

	}

	IEnumerator DelayedMove(float _waitTime)
	{
		_corutineInAction = true;
		yield return new WaitForSeconds(_waitTime);
		MoveToCenterOfField(transform.position);
		while(_followinUnitSFP._isPortaling){
			yield return null;
		}
		_monkey.MoveNext(true);
		_wasTeleported = false;
		_corutineInAction = false;
	}

	public void WaitForTP(float _Time)
	{
		StartCoroutine(WaitTP(_Time));
	}
	IEnumerator WaitTP(float _waitTime)
	{
		while(_followinUnitSFP._isPortaling){
			yield return null;
		}
		yield return new WaitForSeconds(_waitTime);

		this.transform.position = this._followingUnit.transform.position;
		_wasTeleported = true;
		_teleportTimer = Time.time;
	}
}
