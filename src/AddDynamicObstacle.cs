/*
 * Keeps an Apex DynamicObstacle's exceptionsMask and a sibling RemoveDynamicObstacle in step with
 * whatever stands inside this trigger. Colliders tagged Platform, StaticPlatform or NotWalkable
 * are tracked in listaId. Character colliders either set the mask at once or go through the
 * SetMasking coroutine, which also records player IDs in PlayerList. Exits remove entries and
 * start ChangeMask; when no player remains, it resets the mask and toggles the lower script, and
 * it raises UpBlocks again if anything still occupies the field. Ladder paths repeat this masking
 * around climbing, and _breakCorutine lets an exit cancel a delayed SetMaskingAfterLadder.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Apex.WorldGeometry;
using Apex.Common;
using Apex.Units;

public class AddDynamicObstacle : MonoBehaviour {
    DynamicObstacle obstacle;
    /// <summary>
    /// Platform-tagged colliders currently inside; the field counts as clear of them only when this
    /// list is empty.
    /// </summary>
    List<Collider> listaId = new List<Collider>();
    /// <summary>
    /// Parent instance IDs of players added after the first second; List.Remove drops one matching
    /// entry, and ChangeMask's full reset runs only when none remain.
    /// </summary>
    List<int> PlayerList = new List<int>();
    public bool UpBlocks = false;
    bool _breakCorutine = false;
    /// <summary>
    /// True when an object tagged PatrolAlarm exists and none tagged ButtonAction does; decided
    /// once in Awake.
    /// </summary>
    bool isPatrolLevel;
    GameObject sirene;
    GameObject button;
    RemoveDynamicObstacle downFloorScript;

    void Awake()
    {
        obstacle = GetComponentInParent<DynamicObstacle>();
        // The RemoveDynamicObstacle is looked up among the parent's children, so it is a sibling
        // of this trigger.
        downFloorScript = transform.parent.GetComponentInChildren<RemoveDynamicObstacle>();
        sirene = GameObject.FindGameObjectWithTag("PatrolAlarm");

        button = GameObject.FindGameObjectWithTag("ButtonAction");
        if (sirene != null && button == null)
        {
            isPatrolLevel = true;
        }
        else
        {
            isPatrolLevel = false;
        }
    }
    void OnEnable()
    {
        // Cleared on every enable, so occupancy is rebuilt from fresh trigger events.
        UpBlocks = false;
    }
    void OnTriggerEnter(Collider other) {

        if (other.gameObject.tag == "Platform" || other.gameObject.tag == "StaticPlatform"|| other.gameObject.tag == "NotWalkable")
        {
            listaId.Add(other);
            // Zero sets no exception bits on the obstacle mask.
            obstacle.exceptionsMask = 0;
            // Off then on, in that order, so the lower obstacle ends enabled.
            downFloorScript.EnableScript(false);
            downFloorScript.EnableScript(true);
            // A DiscoTmp platform is still tracked in listaId but does not raise UpBlocks.
            if (other.name != "DiscoTmp")
            {
                UpBlocks = true;
            }
        }
        else if (other.GetComponent<Collider>().name == "ColliderCharacter" && !other.gameObject.GetComponentInParent<PlayerControllerScript>().IsClimbing && !other.gameObject.GetComponentInParent<PlayerControllerScript>()._isLifting)
        {
            int value = other.GetComponentInParent<UnitComponent>().attributes.value;

            if (value == (int)ApexTypes.Enemy1 || value == (int)ApexTypes.Enemy2 || value == (int)ApexTypes.Enemy3)
            {
                if (!isPatrolLevel)
                {
                    // Outside patrol levels, only the entering enemy's own attribute is excepted;
                    // on patrol levels the Tamino, Papageno and Pamina values are added to it.
                    obstacle.exceptionsMask = (AttributeMask)value;
                }
                else
                {
                    obstacle.exceptionsMask = (AttributeMask)(value + (int)ApexTypes.Tamino + (int)ApexTypes.Papageno + (int)ApexTypes.Pamina);
                }
                obstacle.ActivateUpdates();
                downFloorScript.EnableScript(true);
            }
            else if (Time.timeSinceLevelLoad > 1)
            {
                // The ID is recorded even if SetMasking later finds the player too far away to
                // mask.
                PlayerList.Add(other.transform.parent.GetInstanceID());
                StartCoroutine(SetMasking(other));
            }
            else
            {
                // In the first second after level load, the mask is set with no distance check,
                // and the player is not added to PlayerList.
                obstacle.exceptionsMask = (AttributeMask)(other.GetComponentInParent<UnitComponent>().attributes.value + (int)ApexTypes.Enemy1 + (int)ApexTypes.Enemy2 + (int)ApexTypes.Enemy3);
                obstacle.ActivateUpdates();
            }
            // AddBlock here is paired with the RemoveBlock calls in OnTriggerExit.
            if (other.GetComponentInParent<ApexDeactiveWhileOnLadder>() == null)
            {
                Debug.LogError("Dodaj w playerze na ColliderCharacter skrypt ' ApexDeactiveWhileOnLadder' ");
            }
            else
            {
                other.GetComponentInParent<ApexDeactiveWhileOnLadder>().AddBlock(this);
            }
            UpBlocks = true;


        }
        // Checked apart from the branches above, so it also runs for a character that is climbing
        // or lifting.
        if (other.GetComponent<Collider>().name == "ColliderCharacter" && other.gameObject.GetComponentInParent<PlayerControllerScript>()._unmaskLadderField)
        {
            Debug.Log("start set masking corutine");
            // Only an exit after this start cancels the masking.
            _breakCorutine = false;
            StartCoroutine(SetMaskingAfterLadder(other));
        }
    }
    IEnumerator SetLadderMasking(Collider other)
    {
        yield return new WaitForSeconds(1);
        if (other.gameObject.GetComponentInParent<PlayerControllerScript>().IsClimbing)
        {
            downFloorScript.EnableScript(false);
        }

    }

    void OnTriggerExit(Collider other) {



        if (other.gameObject.tag == "Platform" || other.gameObject.tag == "NotWalkable" || other.gameObject.tag == "StaticPlatform")
        {
            listaId.Remove(other);
            if (listaId.Count == 0)
            {
                // The lower script is switched off only when its own DownBlocks flag is false.
                if (!downFloorScript.DownBlocks)
                {
                    downFloorScript.EnableScript(false);
                }
                UpBlocks = false;
            }
        }
        else if (other.GetComponent<Collider>().name == "ColliderCharacter" && other.gameObject.GetComponentInParent<PlayerControllerScript>()._isLifting && !other.gameObject.GetComponentInParent<PlayerControllerScript>()._liftingHorizontal)
        {
            // A vertical lift exit re-enables the lower script but leaves PlayerList and the mask
            // as they are.
            downFloorScript.EnableScript(true);
            obstacle.ActivateUpdates();
            other.GetComponentInParent<ApexDeactiveWhileOnLadder>().RemoveBlock(this);
            UpBlocks = false;
        }
        else if (other.GetComponent<Collider>().name == "ColliderCharacter" && !other.gameObject.GetComponentInParent<PlayerControllerScript>().IsClimbing)
        {
            // Makes a pending SetMaskingAfterLadder bail out; the flag is cleared when one starts
            // and by the one that bails.
            _breakCorutine = true;
            other.GetComponentInParent<ApexDeactiveWhileOnLadder>().RemoveBlock(this);
            PlayerList.Remove(other.transform.parent.GetInstanceID());
            StartCoroutine(ChangeMask());
            UpBlocks = false;
        }
        else if (other.GetComponent<Collider>().name == "ColliderCharacter" && other.gameObject.GetComponentInParent<PlayerControllerScript>()._unmaskLadderField )
        {
            other.GetComponentInParent<ApexDeactiveWhileOnLadder>().RemoveBlock(this);
            // Minus one sets every bit, so every attribute is excepted until ChangeMask runs.
            obstacle.exceptionsMask = (AttributeMask)(-1);
            downFloorScript.EnableScript(false);
            obstacle.ActivateUpdates();
            UpBlocks = false;
            StartCoroutine(ChangeMask());
        }

    }
    /// <summary>
    /// Does the same as a normal player exit, but without RemoveBlock and without cancelling a
    /// pending SetMaskingAfterLadder.
    /// </summary>
    public void unMaskFormLadder(Transform _trans)
    {
        PlayerList.Remove(_trans.parent.GetInstanceID());
        StartCoroutine(ChangeMask());
        UpBlocks = false;
    }

    IEnumerator SetMasking(Collider other)
    {
        if (other.transform.root.gameObject.activeSelf)
        {
            // Masks only within 1.05 units; at a distance of 1.2 nothing changes, though the ID
            // stays in PlayerList.
            float dist = Vector3.Distance(other.transform.position, transform.position);

            if (dist < 1.05f && !other.gameObject.GetComponentInParent<PlayerControllerScript>().IsClimbing && !other.gameObject.GetComponentInParent<PlayerControllerScript>()._isLifting)
            {

                obstacle.exceptionsMask = (AttributeMask)(other.GetComponentInParent<UnitComponent>().attributes.value + (int)ApexTypes.Enemy1 + (int)ApexTypes.Enemy2 + (int)ApexTypes.Enemy3);
                obstacle.ActivateUpdates();
                downFloorScript.EnableScript(true);
                UpBlocks = true;

            }
        }
        // This wait comes after the work and delays nothing.
        yield return new WaitForSeconds(0.7f);

    }
    IEnumerator ChangeMask()
    {

        if (PlayerList.Count == 0)
        {
            // With no players left: after 0.3 s every attribute is excepted, then after 0.1 s the
            // mask returns to zero and the lower script is toggled on and then off.
            yield return new WaitForSeconds(0.3f);
            downFloorScript.EnableScript(false);
            obstacle.exceptionsMask = (AttributeMask)(-1);
            obstacle.ActivateUpdates();
            yield return new WaitForSeconds(0.1f);
            obstacle.exceptionsMask = 0;
            downFloorScript.EnableScript(true);
            downFloorScript.EnableScript(false);
            UpBlocks = false;


        }
        // Runs whether or not the block above ran; when the lower script tracks no colliders, it
        // is toggled off then on, ending enabled.
        if (downFloorScript.listaId.Count == 0)
        {
            downFloorScript.EnableScript(false);
            downFloorScript.EnableScript(true);

            // Occupancy is restored if platforms or players are still registered.
            if (listaId.Count != 0 || PlayerList.Count != 0)
            {
                UpBlocks = true;
            }
        }
    }
    /// <summary>
    /// Sets the player-style mask immediately and leaves downFloorScript and UpBlocks untouched.
    /// </summary>
    public void LockFieldFromLadder(Collider other)
    {
        Debug.Log("lock from ladder");
        obstacle.exceptionsMask = (AttributeMask)(other.GetComponentInParent<UnitComponent>().attributes.value + (int)ApexTypes.Enemy1 + (int)ApexTypes.Enemy2 + (int)ApexTypes.Enemy3);
        obstacle.ActivateUpdates();
        obstacle.enabled = true; 
    }
    IEnumerator SetMaskingAfterLadder(Collider other)
    {
        Debug.Log("set after ladder");
        yield return new WaitForSeconds(0.7f);
        // An exit during the 0.7 s wait sets the flag, so the coroutine clears it and stops
        // without masking.
        if (_breakCorutine == true)
        {
            _breakCorutine = false;
            yield break;
        }
        int mask = other.GetComponentInParent<UnitComponent>().attributes.value;
        // Unlike OnTriggerEnter, this ignores isPatrolLevel and adds no player values for enemies.
        if (mask == (int)ApexTypes.Enemy1 || mask == (int)ApexTypes.Enemy2 || mask == (int)ApexTypes.Enemy3)
        {
            obstacle.exceptionsMask = (AttributeMask)other.GetComponentInParent<UnitComponent>().attributes.value;
        }
        else {
            obstacle.exceptionsMask = (AttributeMask)(other.GetComponentInParent<UnitComponent>().attributes.value + (int)ApexTypes.Enemy1 + (int)ApexTypes.Enemy2 + (int)ApexTypes.Enemy3);
        }

        obstacle.ActivateUpdates();
        // Turning the component off and on in the same frame runs its disable and enable
        // callbacks.
        obstacle.enabled = false;
        obstacle.enabled = true;


    }

}
