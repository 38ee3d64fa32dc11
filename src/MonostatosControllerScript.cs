/*
 * Player controller variant tied to a patrol controller and a path-steering component. With idle
 * patrol set, Awake switches path finding off and starts the passive patrol animation. Walk
 * becomes Stop while the steering path reports stopped. Locking in and releasing from the cage
 * also notify the patrol.
 */
using UnityEngine;
using Apex.Steering.Components;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(PlayerAnimationScript))]
public class MonostatosControllerScript : PlayerControllerScript
{
    [SerializeField]
    private PatrolCharacterControler _patrol;
    public PatrolCharacterControler Patrol
    {
        get
        {
            return _patrol;
        }
    }

    [SerializeField]
    SteerForPathComponent _steer;

    [Tooltip("Czy ma patrolowac w miejscu?")]
    [SerializeField]
    private bool _idlePatrol;

    protected override void Awake()
    {
        base.Awake();
        // The cast below requires the animation component to be a MonostatosAnimationScript
        // whenever idle patrol is set.
        if (_idlePatrol)
        {
            DisableFindingPath();
            ((MonostatosAnimationScript)_animation).PassivePatrol();
        }
    }


    public override void Walk()
    {
        if (_steer.IsStopped)
        {
            Stop();
        }
        else
        {
            base.Walk();
        }

    }

    public override void LockInCage()
    {
        // Achievement 1 is reported only when a game center manager instance exists.
        if (GameCenterManagerScript.Instance)
        {
            GameCenterManagerScript.Instance.Achieved(1);
        }

        base.LockInCage();
        _patrol.CloseInCage();
    }

    public override void ReleaseFromCage()
    {
        // An idle patroller keeps path finding off even after release, matching what Awake set up.
        if (!_idlePatrol)
            base.ReleaseFromCage();

        _patrol.FreeFromCage(0.5f);
    }
}
