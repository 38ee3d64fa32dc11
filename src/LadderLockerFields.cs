/*
 * Rises 0.01 units each frame, and on meeting an object named Sphere while its BoxCollider is
 * enabled, asks that object's AddDynamicObstacle to lock a field for the collider given through
 * SetCaller, then destroys itself.
 */
using UnityEngine;

public class LadderLockerFields : MonoBehaviour
{
    private bool _isColliderActive = false;
    private Collider _callerCollider;

    private void Update()
    {
        if (transform.GetComponent<BoxCollider>().enabled)
        {
            _isColliderActive = true;
        }
        else
        {
            _isColliderActive = false;
        }
        transform.Translate(0, 0.01f, 0);
    }

    private void OnTriggerEnter(Collider obstacle)
    {
        if (_isColliderActive && obstacle.name == "Sphere")
        {
            obstacle.GetComponent<AddDynamicObstacle>().LockFieldFromLadder(_callerCollider);
            Destroy(gameObject);
        }            
    }    

    public Collider SetCaller
    {
        set { _callerCollider = value; }
    }
}
