/*
 * Sends _monostatos to its next step whenever this cube crosses into a new grid cell centred on
 * odd integer x and z. Each Update snaps the cube's position to that grid. After WaitForTP has
 * moved the cube onto the followed unit, a cell change starts DelayedMove, which waits half a
 * second and then for portaling to end before calling MoveNext(true).
 */
using UnityEngine;
using System.Collections;

using Apex.Units;
using Apex.Steering.Components;
using Apex.Steering.Behaviours;

public class ChasingCubeMonostatos: MonoBehaviour
{
	public MonostatosDiscoChaseBehavior _monostatos;

	private Vector3[] _positions;

	private int _counter;

	private float _AvgDist;

	public UnitComponent _followingUnit;
	public bool _wasTeleported;
	private SteerForPathComponent _followinUnitSFP;
	private float _teleportTimer;

	private bool _corutineInAction;
	public Vector3 roundedVector = Vector3.zero;
	private Vector3 lastRoundVec = Vector3.up;
	
	private void Awake()
	{
		this._counter = 0;
		this._positions = new Vector3[4];
		this._followinUnitSFP = _followingUnit.GetComponent<SteerForPathComponent>();

		this.transform.position = this._followingUnit.transform.position;
		_teleportTimer = 0;
		_corutineInAction = false;
	}
	
	private void Update()
	{
		MoveToCenterOfField(transform.position);
		if(roundedVector != lastRoundVec){
			if(!_wasTeleported)
			{
				if(!_followinUnitSFP._isPortaling){
					this._monostatos.MoveNext(false);
				}
			}
			else{

				StartCoroutine(DelayedMove(0.5f));
			}
		}
		// The flag clears here after one second only when no DelayedMove is running; DelayedMove
		// clears it itself when it finishes.
		if(_wasTeleported && !_corutineInAction && Time.time - _teleportTimer >= 1){
			_wasTeleported = false;
		}
		lastRoundVec = roundedVector;
	}
	
	private bool IsOdd(int value)
	{
		return value % 2 != 0;
	}

	private int GetRoundedOdd(float value){
		// Math.Round uses banker's rounding, so 2.5 gives 2; being even and not above 2.5, it
		// becomes 3.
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
		_monostatos.MoveNext(true);
		_wasTeleported = false;
		_corutineInAction = false;
	}

	public void WaitForTP(float _Time)
	{
		StartCoroutine(WaitTP(_Time));
	}
	IEnumerator WaitTP(float _waitTime)
	{
		// Waits for the followed unit to finish portaling before the delay, so the cube is placed
		// where the unit ends up.
		while(_followinUnitSFP._isPortaling){
			yield return null;
		}
		yield return new WaitForSeconds(_waitTime);

		this.transform.position = this._followingUnit.transform.position;
		_wasTeleported = true;
		_teleportTimer = Time.time;
	}
}
