/*
 * Stops every ChaseBehaviour found at Awake while the player on this object is inactive, and
 * restarts them when it becomes active again.
 */
using UnityEngine;
using Apex.Steering.Behaviours;

/// <summary>
/// Zauber Behavior
/// </summary>
public class magicBells : MonoBehaviour
{
    private ChaseBehaviour[] _enemies;
    private PlayerControllerScript _player;
    private bool _lastState;
    
    void Awake()
    {
        _enemies = FindObjectsOfType<ChaseBehaviour>();
        _player = GetComponent<PlayerControllerScript>();
        // Starting from the opposite of IsActive makes the first Update see a change, so the
        // enemies get their initial start or stop call.
        _lastState = !_player.IsActive;
        foreach (var e in _enemies)
        {
            e.magicBellsPreset = true;    
        }   
    }

	void Start () 
    {
        
	}

	void Update () 
    {
        // Acts only on transitions, so chasing is not restarted every frame.
        if (_lastState != _player.IsActive)
        {
            _lastState = _player.IsActive;
            StartStopEnemys();
        }
	}

    void StartStopEnemys()
    {
        if (!_player.IsActive)
        {
            foreach (var e in _enemies)
            {
                e.StopChasing();
            }            
        }
        else
        {
            foreach (var r in _enemies)
            {
                r.StartChasing();                
            }
        }
    }
}
