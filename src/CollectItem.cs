/*
 * Handles key pickups, picture pickups and a goal zone, all decided by the root of this object
 * when a tracked player collider enters its trigger. OnEnable seeds the GameControler's
 * remaining-picture count from the PICTURE-tagged objects, counts the non-enemy players and caches
 * each player's capsule collider. A root named KEY is hidden and gives the player the key, a
 * PICTURE root is hidden and lowers the count, and anything else acts as the goal, which accepts
 * players only once that count is zero and reports success when all have arrived.
 */
using System.Linq;
using Apex.Units;
using UnityEngine;

public class CollectItem : MonoBehaviour
{
    #region Private Fields

    private AudioSource aud;
    private GameObject[] players;
    private CapsuleCollider[] capCol;
    private GameControler gc;
    private int goalCount;
    private int numberOfPlayers;

    #endregion

    #region Private Methods

    private void OnEnable()
    {
        gc = GameObject.FindGameObjectWithTag("Canvas1").GetComponent<GameControler>();
        gc.itemsLeftToForCollection = 0;
        var items = GameObject.FindGameObjectsWithTag("PICTURE");
        if (items.Length > 0)
        {
            gc.itemsLeftToForCollection = items.Length;
        }

        players = GameObject.FindGameObjectsWithTag("Player");

        numberOfPlayers = 0;
        for (var p = 0; p < players.Length; ++p)
        {
            // Only units matching none of the three enemy types count toward the goal; three
            // Player-tagged units with one Enemy2 give numberOfPlayers 2.
            if (players[p].GetComponent<UnitComponent>().attributes.value != (int)ApexTypes.Enemy1 &&
                players[p].GetComponent<UnitComponent>().attributes.value != (int)ApexTypes.Enemy2 &&
                players[p].GetComponent<UnitComponent>().attributes.value != (int)ApexTypes.Enemy3) numberOfPlayers++;
        }

        goalCount = 0;
        // The array is indexed in step with players, and each player's first child capsule
        // collider is the one compared against trigger entries.
        capCol = new CapsuleCollider[players.Length];
        for (var i = 0; i < capCol.Length; i++) capCol[i] = players[i].GetComponentInChildren<CapsuleCollider>();
        aud = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        for (var i = 0; i < capCol.Length; i++)
        {
            if (other == capCol[i])
            {
                if (transform.root.gameObject.name == "KEY")
                {
                    DisableItem();
                    other.transform.root.gameObject.GetComponent<PlayerControllerScript>().hasKey = true;
                }
                else if (transform.root.tag == "PICTURE")
                {
                    DisableItem();
                    gc.itemsLeftToForCollection--;
                }
                else
                {
                    // The goal ignores arrivals until every picture has been collected.
                    if (gc.itemsLeftToForCollection == 0)
                    {
                        if (!aud.GetComponent<AudioSource>().isPlaying) aud.Play();
                        other.transform.root.gameObject.GetComponent<PlayerControllerScript>().visibleForPatrollers = false;
                        // Dropping this collider keeps the same player from being counted again,
                        // and the loop breaks straight after, so the shortened array is never
                        // walked mid-loop.
                        capCol = capCol.Where(val => val != capCol[i]).ToArray();
                        goalCount++;
                        other.GetComponent<Collider>().enabled = false;

                        if (goalCount == numberOfPlayers) gc.LevelSuccess(0.5f, 0);
                    }
                }

                break;
            }
        }
    }

    private void DisableItem()
    {
        if (!aud.GetComponent<AudioSource>().isPlaying) aud.Play();
        HapticsManager.Instance.Play(59);

        var meshRend = GetComponent<MeshRenderer>();
        if (meshRend != null)
            meshRend.enabled = false;

        foreach (Transform tr in transform)
            if (tr.GetComponent<MeshRenderer>())
                tr.GetComponent<MeshRenderer>().enabled = false;

        transform.GetComponentInChildren<SphereCollider>().enabled = false;
        transform.GetComponentInChildren<Light>().enabled = false;
    }

    #endregion
}
