/*
 * Carries a unit over a ladder portal as a climb: Execute queues a Ladder on the default load
 * balancer, whose ExecuteUpdate is then called repeatedly. The Ladder constructor picks the
 * direction from the two portal heights, claims the ladder when it is free, starts the climb
 * animation and fade, and spawns a BlockBlock object. ExecuteUpdate steps a START, CONTINUE, ENDED
 * state machine and moves the unit with MoveOffset. Going down, StartLadderCoroutine leaves START;
 * going up, EndLadderCoroutine finishes the climb after a delay. Most finishing paths clear
 * repeat, destroy the BlockBlock object and invoke the completion callback.
 */
namespace Apex.WorldGeometry
{
	using Apex.Extensions;
	using UnityEngine;
	using System;
	using System.Collections;
	using Apex.LoadBalancing;
	using Apex.PathFinding.MoveCost;
	using Apex.Input;
	using Apex.Common;

	public class PortalActionLadderComponent : MonoBehaviour, IPortalAction
	{
		/// <summary>
		/// Handles the movement to go from the start to end
		/// </summary>
		private class Ladder : ILoadBalanced
		{
			private ClimbState _currentClimbState;
			private PlayerControllerScript _unit;
			private System.Action _callBack;
			private LadderControllerScript _ladder;
			private InputReceiverBasic _InputReceiverBasic;
			private Vector3 _toPosition;
			private bool _rotateTowardsLadder;
			private float _rotateTowardsLadderStartTime;
			private bool _goingUp, _goingDown;
			private bool _offsetMoveIsDone,_offsetMoveUpIsDone,_offsetStartMoveUpIsDone;
			private bool _hasDieOnLadderMove;
			private float fadeTime = 0.5f;

			public bool repeat { get; private set; }
			private enum ClimbState
			{
				START,
				CONTINUE,
				ENDED
			}			

			private PortalActionLadderComponent _issuer;
			private bool _iBlockedLadder;
			private Apex.Common.AttributeMask _playerAttributeMask;
			private Vector3 _moveToLadderOffset;
			private Vector3 _moveOffset;
			private Vector3 _getOffOffset;
			private int _speedDirection;
			private Vector3 diePoint;
			private GameObject _unitObject;
			private bool _isEnemy;
			private GameObject _BlockBlock;

			public Ladder(PortalActionLadderComponent issuer, Transform unit, PortalCell from, IPositioned to, System.Action callWhenComplete)
			{
				_callBack = callWhenComplete;

				// A unit with this name is moved straight to the destination and skips every other
				// step of setup; ExecuteUpdate's name check completes it.
				if (unit.gameObject.name == "followingCube")
				{
					unit.transform.position = to.position;
					_unitObject = unit.gameObject;
				}
				else
				{
					_unitObject = unit.gameObject;

					_issuer = issuer;
					_unit = unit.GetComponent<PlayerControllerScript>();
					_BlockBlock = GameObject.Instantiate(Resources.Load("Prefabs/BlockBlock") as GameObject);
					_playerAttributeMask = _unit.GetComponent<Units.UnitComponent>().attributes;
					_InputReceiverBasic = GameObject.FindGameObjectWithTag("APEX").GetComponent<Apex.Input.InputReceiverBasic>();

					_rotateTowardsLadder = true;
					_rotateTowardsLadderStartTime = Time.time;
					repeat = true;

					this._toPosition = to.position;
					// Equal heights count as going up; from y 2 to y 5 also goes up, and the
					// BlockBlock object sits at y 6.
					if (from.position.y > to.position.y)
					{
						_goingDown = true;
						_BlockBlock.SetActive(false);
					}
					else
					{
						_goingUp = true;
						_BlockBlock.transform.position = to.position + Vector3.up;
					}
					_ladder = _issuer.GetComponent<LadderControllerScript>();

					// Units whose mask value is exactly 8, 16 or 32 start the climb even on a
					// ladder in use and are marked _isEnemy; other units start only on a free
					// ladder.
					if ((_playerAttributeMask.value == 8) || (_playerAttributeMask.value == 16) || (_playerAttributeMask.value == 32) || !_ladder.LadderIsInUse)
					{
						if (_goingUp)
						{
							if ((_playerAttributeMask.value == 8) || (_playerAttributeMask.value == 16) || (_playerAttributeMask.value == 32))
							{
								_isEnemy = true;
							}

							// The approach point is CloserToLadderOffset along the ladder's right
							// axis, at the unit's own height, so START moves it horizontally only.
							_moveToLadderOffset = _ladder.transform.position + _ladder.transform.right * _unit.LadderUpData.CloserToLadderOffset;
							_moveToLadderOffset.y = _unit.transform.position.y;

							_speedDirection = 1;
							_unit.ClimbStart(_speedDirection);
							_currentClimbState = ClimbState.START;

							_unit.FadeOut(fadeTime);
						}
					}
					if (_goingDown)
					{
						if ((_playerAttributeMask.value == 8) || (_playerAttributeMask.value == 16) || (_playerAttributeMask.value == 32) || !_ladder.LadderIsInUse)
						{
							if ((_playerAttributeMask.value == 8) || (_playerAttributeMask.value == 16) || (_playerAttributeMask.value == 32))
							{
								_isEnemy = true;
							}

							_speedDirection = -1;
							_unit.ClimbStart(_speedDirection);
							_currentClimbState = ClimbState.START;
							_unit.FadeOut(fadeTime);
							// ExecuteUpdate has no START case for going down, so this coroutine is
							// what moves the descent on to CONTINUE.
							_ladder.StartCoroutine(StartLadderCoroutine(_unit.LadderDownData.FinalDelay));
						}
					}

					// Only a unit that finds the ladder free claims it and sets _iBlockedLadder;
					// the flag passed to GoUp or GoDown tells whether the unit has a
					// MonkeyChaseBehavior.
					if (!_ladder.LadderIsInUse)
					{
						if (_speedDirection == 1)
						{
							_ladder.GoUp(_unit.GetComponent<Apex.Steering.Behaviours.MonkeyChaseBehavior>() != null);
						}
						else
						{
							_ladder.GoDown(_unit.GetComponent<Apex.Steering.Behaviours.MonkeyChaseBehavior>() != null);
						}
						_iBlockedLadder = true;

						if (_unitObject.transform.FindChild("ColliderCharacter").GetComponent<ApexDeactiveWhileOnLadder>() != null)
						{
							_unitObject.transform.FindChild("ColliderCharacter").GetComponent<ApexDeactiveWhileOnLadder>().ClearBlock();
						}
					}
				}
			}

			/// <summary>
			/// Returns 0 on every path; the branches are checked in order: destroyed unit,
			/// followingCube, death on the ladder, blocked ladder, then the climb itself.
			/// </summary>
			public float? ExecuteUpdate(float deltaTime, float nextInterval)
			{
				// A climber destroyed mid-climb frees the ladder it holds, unless EndLadderCoroutine
				// already does so, and ends the action.
				if(_unitObject == null)
				{
					if (_iBlockedLadder && _currentClimbState != ClimbState.ENDED)
					{
						_ladder.FreeLadder();
					}
					this.repeat = false;
					Destroy(_BlockBlock);
					_callBack();
					return 0.0f;
				}
				if (_unitObject.gameObject.name == "followingCube")
				{
					_callBack();
					return 0.0f;
				}

				if (_unit._diedOnLadder)
				{
					// The dead unit drops to the foot of the ladder, where a climb down ends; the
					// ladder is freed at once and the action ends when the unit is down.
					if (!_hasDieOnLadderMove)
					{
						_hasDieOnLadderMove = true;
						// The fall target keeps x and z and takes the ladder's base height plus
						// the down HeightOffset, the same height a descent ends at.
						diePoint = new Vector3(_unit.transform.position.x, _ladder.transform.position.y + _unit.LadderDownData.HeightOffset, _unit.transform.position.z);
						if (_iBlockedLadder && _currentClimbState != ClimbState.ENDED)
						{
							_ladder.FreeLadder();
						}
						Destroy(_BlockBlock);
					}
					// With Time.deltaTime 1/60 the unit covers 5% of the remaining gap per call,
					// so it finishes only once within 0.01 of diePoint.
					_unit.transform.position = Vector3.Lerp(_unit.transform.position, diePoint, Time.deltaTime * 3);
					if (Vector3.Distance(_unit.transform.position, diePoint) < 0.01f)
					{
						this.repeat = false;
						_callBack();
					}
					return 0.0f;
				}

				// A unit with none of the three mask values that found the ladder held by another
				// climber never claims it; it is stopped, re-paths, and the action ends with no
				// climb.
				if ((_playerAttributeMask.value != 8) && (_playerAttributeMask.value != 16) && (_playerAttributeMask.value != 32) && _ladder.LadderIsInUse && !_iBlockedLadder)
				{
					_unit.GetUnitFacade(true).Stop();
					_unit.GetComponent<PlayerControllerScript>().Stop();

					_InputReceiverBasic.isNoPortaling = true;
					if (_unit.GetComponent<Apex.Steering.Behaviours.MonkeyChaseBehavior>() != null)
					{
						_unit.GetComponent<Apex.Steering.Behaviours.MonkeyChaseBehavior>().MoveLast();
					}
					else {
						_InputReceiverBasic.RetrackPath();
					}
					
					this.repeat = false;

					Destroy(_BlockBlock);

					_callBack();
					return 0.0f;
				}
					

				// For the first 0.5 s the unit turns smoothly to face along the ladder's right
				// axis; after that, units with MonkeyChaseBehavior are set to exactly that
				// rotation on each update.
				if (_rotateTowardsLadder)
				{
					_unit.transform.rotation = Quaternion.Lerp(_unit.transform.rotation, Quaternion.LookRotation(_issuer.transform.right, Vector3.up), Time.deltaTime * 10.0f);
					if (_rotateTowardsLadderStartTime + 0.5f < Time.time)
						_rotateTowardsLadder = false;
				}
				if(_unit.GetComponent<Apex.Steering.Behaviours.MonkeyChaseBehavior>() != null)
				{
					if (!_rotateTowardsLadder)
					{
						if (_unit.transform.rotation != Quaternion.LookRotation(_issuer.transform.right, Vector3.up))
							_unit.transform.rotation = Quaternion.LookRotation(_issuer.transform.right, Vector3.up);
					}
				}
					
				if (_goingUp)
				{
					switch (_currentClimbState)
					{
						case ClimbState.START: //start climbing up and move to offset location
							if(!_isEnemy)
							{
								_InputReceiverBasic.isNoPortaling = false;
							}
							if (!MoveOffset(_moveToLadderOffset))
							{
								_currentClimbState = ClimbState.CONTINUE;
								// The climb target takes LadderBuilder.Height minus the up
								// HeightOffset as its absolute y and keeps the unit's x and z.
								_moveOffset = new Vector3(_unit.transform.position.x, _ladder.LadderBuilder.Height - _unit.LadderUpData.HeightOffset, _unit.transform.position.z);
							}
							break;
						case ClimbState.CONTINUE:
							if (!MoveOffset(_moveOffset))
							{
								// EndLadderCoroutine sets ENDED at once, so this state leaves
								// CONTINUE and the coroutine is started only once, although it
								// waits before finishing.
								_ladder.StartCoroutine(EndLadderCoroutine(_unit.LadderUpData.FinalDelay));
							}
							break;
					}
				}
				else if(_goingDown)
				{
					switch (_currentClimbState)
					{
						case ClimbState.CONTINUE:
							if (!MoveOffset(_moveOffset))
							{
								_currentClimbState = ClimbState.ENDED;
								_unit.ClimbStop(_speedDirection);
							}
							break;
						// Does the same finishing work as EndLadderCoroutine, but with no delay.
						case ClimbState.ENDED:
							_unit.ClimbEnded ();
							_unit.FadeIn(fadeTime);
							_ladder.FreeLadder();

							_InputReceiverBasic.isNoPortaling = true;
							if (_unit.GetComponent<Apex.Steering.Behaviours.MonkeyChaseBehavior>() != null)
							{
								_unit.GetComponent<Apex.Steering.Behaviours.MonkeyChaseBehavior>().MoveLast();
							}
							else {
								_InputReceiverBasic.RetrackPath();
							}
							
							this.repeat = false;

							Destroy(_BlockBlock);

							_callBack ();
							break;
					}
				}

				return 0f;
			}

			IEnumerator unBlock(float time)
			{
				yield return new WaitForSeconds(time);

			}

			IEnumerator StartLadderCoroutine(float time)
			{
				// The final delay is split in half: with FinalDelay 1, the snap runs 0.5 s, a 0.5
				// s wait follows, and then the descent target is set.
				var t = time / 2;
				if (!_isEnemy)
				{
					_InputReceiverBasic.isNoPortaling = false;
				}
				yield return _ladder.StartCoroutine(SnapOffsetCoroutine(t));
				yield return new WaitForSeconds(t);
				// The x and z come from the up data's CloserToLadderOffset, while the snap target
				// uses the down data's.
				Vector3 pos = _ladder.transform.position + _ladder.transform.right * _unit.LadderUpData.CloserToLadderOffset;
				pos.y = _ladder.transform.position.y + _unit.LadderDownData.HeightOffset;
				_moveOffset = pos;
				_currentClimbState = ClimbState.CONTINUE;
			}

			/// <summary>
			/// Sets ENDED before it yields, so ExecuteUpdate stops moving the unit during the wait;
			/// the ladder is freed and the callback runs only after the delay.
			/// </summary>
			IEnumerator EndLadderCoroutine(float time)
			{
				_currentClimbState = ClimbState.ENDED;
				_unit.ClimbStop(_speedDirection);
				yield return new WaitForSeconds(time);
				_unit.ClimbEnded();
				_unit.FadeIn(fadeTime);
				_ladder.FreeLadder();

				_InputReceiverBasic.isNoPortaling = true;
				if (_unit.GetComponent<Apex.Steering.Behaviours.MonkeyChaseBehavior>() != null)
				{
					_unit.GetComponent<Apex.Steering.Behaviours.MonkeyChaseBehavior>().MoveLast();
				}
				else
				{
					_InputReceiverBasic.RetrackPath();
				}

				this.repeat = false;

				_ladder.StartCoroutine(unBlock(0.5f));

				Destroy(_BlockBlock);

				_callBack();
			}

			/// <summary>
			/// The value of time serves as both the duration and the speed: with time 0.5, the unit
			/// moves 0.5 units per second for 0.5 s, so a snap longer than 0.25 units ends short of
			/// the destination.
			/// </summary>
			IEnumerator SnapOffsetCoroutine(float time)
			{
				var t = Time.time + time;
				var destination = _ladder.transform.position + _ladder.transform.right * _unit.LadderDownData.CloserToLadderOffset;
				destination.y = _unit.transform.position.y;
				while (t > Time.time)
				{
					MoveOffset(destination, time);
					yield return null;
				}
			}
			/// <summary>
			/// Each call moves the unit at most Time.deltaTime * speed, for example 0.02 units at
			/// 50 fps with speed 1. MoveTowards lands exactly on the destination once it is within
			/// one step, so the result becomes false when the unit arrives.
			/// </summary>
			private bool MoveOffset(Vector3 destination, float speed = 1f)
			{
				_unit.transform.position = Vector3.MoveTowards(_unit.transform.position, destination, Time.deltaTime * speed);

				if (Vector3.Distance(_unit.transform.position, destination) <= 0)
				{
					return false;
				}

				return true;
			}
		}


		public void Execute(Transform unit, PortalCell from, IPositioned to, System.Action callWhenComplete)
		{
			// The load balancer owns the Ladder from here on and runs it until repeat turns false.
			LoadBalancer.defaultBalancer.Add(new Ladder(this, unit, from, to, callWhenComplete));
		}

		/// <summary>
		/// Returns 0, so a ladder adds no extra cost to a path.
		/// </summary>
		public int GetActionCost(IPositioned from, IPositioned to, IMoveCost costProvider)
		{
			return 0;
		}

	}
}
