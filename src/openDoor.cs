/*
 * Opens the cage holding Pamina when Papageno enters the trigger carrying the key. OnEnable splits
 * the Player-tagged objects by name and hides Pamina from patrollers. OpenDoors plays the
 * feedback, pauses path finding for each listed Monostatos, zeroes the collection counter, hides
 * the padlock, obstacle and click collider, and makes Pamina visible again. It also starts the
 * bars shrinking, which Update finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using Apex.Steering.Behaviours;

/// <summary> 
/// riegelt die Tür auf bei Collision mit Key
/// </summary>
public class openDoor : MonoBehaviour {

    private GameObject[] players;
    private GameObject papageno;
    private GameObject pamina;

    private bool lerping;
    private Vector3 openScale;
    private GameControler gc;

    [SerializeField]
    private SFXController sfx;

    [SerializeField]
    private MonostatosControllerScript[] monostatosOnStage;
    private Transform kraty;
    
    void OnEnable()
    {
        gc = GameObject.FindGameObjectWithTag("Canvas1").GetComponent <GameControler>();
        players = GameObject.FindGameObjectsWithTag("Player");
        kraty = transform.FindChild("kraty");
        foreach (var item in players)
        {
            // Any Player-tagged object whose name lacks PAPAGENO is taken as Pamina; if there are
            // several, the last one found wins.
            if (item.name.Contains("PAPAGENO")) 
            {
                papageno = item;
			}
			else
			{
                pamina = item;
                pamina.GetComponent<PlayerControllerScript>().visibleForPatrollers = false;
			}
        }
        // The target scale flattens the bars on y while x and z move toward 1.
        openScale = new Vector3(1.0f, 0, 1.0f);
    }

    void Update() 
    {
        if (lerping)
        {
            // Lerping by deltaTime*1.2 keeps about 98% of y each frame at 60 fps. Starting from 1,
            // y takes about 262 frames, some 4.4 s, to drop below 0.005 and be hidden.
            kraty.localScale = Vector3.Lerp(kraty.localScale, openScale, Time.deltaTime * 1.2f);

            if (kraty.localScale.y < 0.005f)
            {
                lerping = false;
                kraty.gameObject.SetActive(false);
            } 
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Comparing root objects lets any child collider of Papageno open the door.
        if (other.transform.root.gameObject == papageno)
		{
			if (CheckIfHasTheKey(other.transform.root.gameObject))
			{
				OpenDoors();
			} 
		} 
    }

    private bool CheckIfHasTheKey(GameObject player)
    {
        if (player.GetComponent<PlayerControllerScript>().hasKey) 
        {
            return true;
        }
        else return false;
    }

    void OpenDoors()
    {
        // A repeat trigger does nothing while the bars are still shrinking or once they are gone.
        if (!lerping && kraty.gameObject.activeSelf)
        {
            HapticsManager.Instance.Play(13);
            if (GameCenterManagerScript.Instance)
            {
                GameCenterManagerScript.Instance.Achieved(20);
            }
            lerping = true;
            sfx.Play("complete_in");
            sfx.Play("freePamina");

            foreach (var monostato in monostatosOnStage)
            {
                StartCoroutine(ReleaseMonostatos(monostato));
            }

            gc.itemsLeftToForCollection = 0;
            transform.FindChild("padlock").gameObject.SetActive(false);
            transform.FindChild("obstacle").gameObject.SetActive(false);
            transform.FindChild("CageClickCollider").gameObject.SetActive(false);
            pamina.GetComponent<PlayerControllerScript>().visibleForPatrollers = true;
        }
    }

    /// <summary>
    /// Is used to release monostatos when the skipbutton is pressed
    /// </summary>
    public void ReleaseMonostatosAfterSkipButtonPressed()
    {
        foreach (var monostato in monostatosOnStage)
        {
            monostato.ReleaseFromCage();
        }
    }

    /// <summary>
    /// Half a second after opening, path finding is switched off for 8 s and then back on.
    /// </summary>
    IEnumerator ReleaseMonostatos(MonostatosControllerScript mon)
    {
        yield return new WaitForSeconds(0.5f);
        mon.DisableFindingPath();
        yield return new WaitForSeconds(8f);
        mon.EnableFindingPath();
    }

    IEnumerator EnableWanderBehaviour()
    {
        // Waits one second, then enables Pamina's WanderBehaviour.
        yield return new WaitForSeconds(1f);
        pamina.GetComponent<WanderBehaviour>().enabled = true;
    }
}
