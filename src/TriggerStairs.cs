/*
 * Moves an Apex-steered unit up or down a stair on its own while it rests in a StairBottom or
 * StairTop trigger. OnTriggerEnter caches the stair's StairManager data. OnTriggerStay starts a
 * climb once the unit is not running and the stair allows it, and FixedUpdate then drives
 * ClimbStairs each physics step until control goes back to steering. Entering from one end
 * deactivates the opposite czujka object, which OnTriggerExit of the matching StairTop2 or
 * StairBottom2 trigger turns back on.
 */
using UnityEngine;

public class TriggerStairs : MonoBehaviour
{
    Transform myTransform;
    Animator anim;
    Transform stairTrigger;
    Transform ladderBlockParent;
    float stairLength;
    bool isClimbing;
    bool didStart;
    Apex.Steering.SteerableUnitComponent steer;
    private bool isRotated;
    GameObject[] floor;
    Transform czujkaTop;
    Transform czujkaBottom;
    bool canClimbStairs;
    AudioSource aud;

    private float timer;

    void Awake()
    {
        timer = 0f;
        didStart = false;
        floor = GameObject.FindGameObjectsWithTag("APEXfloor");
        isClimbing = false;
        anim = GetComponent<Animator>();
        myTransform = transform;
        steer = GetComponent<Apex.Steering.SteerableUnitComponent>();
        aud = GetComponent<AudioSource>();
    }

    void FixedUpdate()
    {
        if(isClimbing == true)
        {
            anim.SetBool("isRunning", true);
            ClimbStairs(stairLength);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "StairBottom" || other.gameObject.tag == "StairTop")
        {
            stairTrigger = other.gameObject.GetComponent<Transform>();
            stairLength = other.gameObject.GetComponentInParent<StairManager>().dist;

            czujkaTop = other.gameObject.GetComponentInParent<StairManager>().czujkaTop;
            czujkaBottom = other.gameObject.GetComponentInParent<StairManager>().czujkaBottom;
            canClimbStairs = other.gameObject.GetComponentInParent<StairManager>().canClimbStairs;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == "StairBottom2" && czujkaBottom != null)
        {
            czujkaBottom.gameObject.SetActive(true);
        }
        else if (other.gameObject.tag == "StairTop2" && czujkaTop != null)
        {
            czujkaTop.gameObject.SetActive(true);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "StairBottom")
        {
            canClimbStairs = other.gameObject.GetComponentInParent<StairManager>().canClimbStairs;
            // Once a climb starts, FixedUpdate sets isRunning to true, so this branch only runs
            // before the climb begins; didStart keeps the setup from repeating.
            if(anim.GetBool("isRunning") == false && canClimbStairs == true)
            {                              
                if (!didStart)
                {
                    timer = 0f;

                    isClimbing = true;
                    czujkaTop.gameObject.SetActive(false);
                    didStart = true;
                    aud.Play();
                    // Gravity is switched off only when starting from the bottom, so the body is
                    // not pulled back while rising; the StairTop branch leaves gravity on.
                    GetComponent<Rigidbody>().useGravity = false;
                    steer.Stop();
                    steer.enabled = false;
                }
             
                // Faces the unit along the trigger's right axis, so each stair trigger must be
                // oriented with right pointing along the climb.
                myTransform.rotation = Quaternion.LookRotation(stairTrigger.right, Vector3.up);
            }
        }

        else if(other.gameObject.tag == "StairTop")
        {
            canClimbStairs = other.gameObject.GetComponentInParent<StairManager>().canClimbStairs;
            if(anim.GetBool("isRunning") == false && canClimbStairs == true)
            { 
                if (!didStart)
                {
                    timer = 0f;
                    isClimbing = true;
                    czujkaBottom.gameObject.SetActive(false);
                    didStart = true;
                    aud.Play();
                    steer.Stop();
                    steer.enabled = false;
                }

                myTransform.rotation = Quaternion.LookRotation(stairTrigger.right, Vector3.up);
            }
        }
    }

    void ClimbStairs(float distance)
    { 
        timer += Time.deltaTime;
        // distance is used as seconds of travel at 3 units per second. With dist 5, the unit moves
        // alone for 4 s, keeps moving with gravity back on until 4.75 s, then stops.
        if(timer < distance * 0.8f)
        {
            this.GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + transform.forward * 3f * Time.deltaTime);
        }
        else if(timer < distance * 0.95f)
        {
            this.GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + transform.forward * 3f * Time.deltaTime);
            GetComponent<Rigidbody>().useGravity = true;
        }
        else
        {
            // Ends the climb by resetting timer and flags, stopping the sound and the running
            // animation, and re-enabling steering so the unit can move again.
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<Rigidbody>().isKinematic = false;
            isClimbing = false;
            didStart = false;
            timer = 0f;
            aud.Stop();
            anim.SetBool("isRunning", false);
            steer.enabled = true;
        }
    }
}
