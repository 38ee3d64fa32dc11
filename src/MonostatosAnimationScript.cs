/*
 * Adds two animator flags to the base animation script, one for a caught player and one for
 * patrolling in place. Each is only ever set to true.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class MonostatosAnimationScript : PlayerAnimationScript
{

    string _catchPlayer = "catch";

    string _passivePatrol = "idle_patrol";

    public void PlayerVisible()
    {
        _animator.SetBool(_catchPlayer, true);
    }

    public void PassivePatrol()
    {
        _animator.SetBool(_passivePatrol, true);
    }
}
