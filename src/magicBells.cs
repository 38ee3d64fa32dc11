using UnityEngine;
using Apex.Steering.Behaviours;

/// <summary>
/// Zauber Behavior
/// </summary>
public class magicBells : MonoBehaviour
{
    private ChaseBehaviour[] _enemy;
    private PlayerControllerScript _animationManager;
    private bool _lastState;
    
    void Awake()
    {
        _enemy = FindObjectsOfType<ChaseBehaviour>();
        _animationManager = GetComponent<PlayerControllerScript>();
        // Starts as the opposite of the current state, so the first Update calls StartStopEnemys
        // and syncs the enemies.
        _lastState = !_animationManager.IsActive;
        foreach (var e in _enemy)
        {
            // Marks every ChaseBehaviour in the scene, once, at Awake.
            e.magicBellsPreset = true;    
        }   
    }

	void Start () 
    {
        
	}

	void Update () 
    {
        // Acts only when the state changes, not every frame.
        if (_lastState != _animationManager.IsActive)
        {
            _lastState = _animationManager.IsActive;
            StartStopEnemys();
        }
	}

    void StartStopEnemys()
    {
        if (!_animationManager.IsActive)
        {
            foreach (var e in _enemy)
            {
                e.StopChasing();
            }            
        }
        else
        {
            foreach (var r in _enemy)
            {
                r.StartChasing();                
            }
        }
    }
}
