/*
 * Keeps a pair of UI buttons and a particle effect in step with which of two tagged players is
 * active. OnEnable finds the two players, matches them to papageno and tamino by name and enables
 * only one button. SwapInteractivity, called later, sets the buttons from PublicStatics.unit and
 * moves the particle system onto the chosen player and replays it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiscoButtonState : MonoBehaviour {

    private Transform Switcher;

    [SerializeField]
    private Button taminoButton;
    [SerializeField]
    private Button papagenoButton;
    [SerializeField]
    private ParticleSystem partikle;

    private PlayerSwitcher tamino;
    private PlayerSwitcher papageno;

    private GameObject[] playerUnsorted;

    private bool Change;

    private void OnEnable()
    {
        // Only the first two objects tagged Player are used; with fewer than two, neither player
        // reference is set and SwapInteractivity cannot run.
        playerUnsorted = GameObject.FindGameObjectsWithTag("Player");
        if (playerUnsorted.Length > 1)
        {
            // Matching by the PAPAGENO name keeps the pairing independent of the order the tag
            // search returns.
            if (playerUnsorted[0].name.Contains("PAPAGENO"))
            {
                papageno = playerUnsorted[0].GetComponent<PlayerSwitcher>();
                tamino = playerUnsorted[1].GetComponent<PlayerSwitcher>();
                if (playerUnsorted[0].GetComponent<PlayerSwitcher>().IsFirst) { Change = false; }
            }
            else
            {
                papageno = playerUnsorted[1].GetComponent<PlayerSwitcher>();
                tamino = playerUnsorted[0].GetComponent<PlayerSwitcher>();
                if (playerUnsorted[0].GetComponent<PlayerSwitcher>().IsFirst) { Change = true; }
            }

            // Only the button of the player who is not first starts enabled: if papageno is first,
            // only the tamino button can be pressed.
            if (papageno.IsFirst)
            {
                taminoButton.interactable = true;
                papagenoButton.interactable = false;
            }
            else
            {
                taminoButton.interactable = false;
                papagenoButton.interactable = true;
            }
        }
    }

    public void SwapInteractivity()
    {
        // Both branches set the same state, so the result follows PublicStatics.unit alone: 0
        // enables the tamino button and puts the particles on papageno, and any other value does
        // the reverse.
        if (tamino.IsFirst)
        {
            if (PublicStatics.unit == 0)
            {
                taminoButton.interactable = true;
                papagenoButton.interactable = false;
                partikle.transform.parent = papageno.transform;
                // After reparenting, the particles sit 0.6 units above the player's origin in its
                // local space.
                partikle.transform.localPosition = new Vector3(0, 0.6f, 0);
                partikle.Play();
            }
            else
            {
                taminoButton.interactable = false;
                papagenoButton.interactable = true;
                partikle.transform.parent = tamino.transform;
                partikle.transform.localPosition = new Vector3(0, 0.6f, 0);
                partikle.Play();
            }
        }
        else
        {
            if (PublicStatics.unit == 0)
            {
                taminoButton.interactable = true;
                papagenoButton.interactable = false;
                partikle.transform.parent = papageno.transform;
                partikle.transform.localPosition = new Vector3(0, 0.6f, 0);
                partikle.Play();
            }
            else
            {
                taminoButton.interactable = false;
                papagenoButton.interactable = true;
                partikle.transform.parent = tamino.transform;
                partikle.transform.localPosition = new Vector3(0, 0.6f, 0);
                partikle.Play();
            }
        }
    }
}
