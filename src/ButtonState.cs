/*
 * Keeps a three-character switch menu for Tamino, Papageno and Pamina in step with the character
 * in control, whose button is disabled while the others stay clickable. OnEnable subscribes OnSwap
 * to PlayerSwitcher.OnPlayerClicked, caches the child transforms once and lays the menu out for
 * the flagged characters. Start then stores each player's PlayerSwitcher by _myID and disables the
 * button PublicStatics.FirstId names. Every swap re-runs the three switch methods and moves one
 * shared particle system onto the chosen character, using Image references that Start fills only
 * when more than one Player object exists.
 */
using UnityEngine;
using System.Collections;
using Apex.Common;
using Apex.LoS;
using Apex.Units;
using Apex.WorldGeometry;
using Apex.Services;

public class ButtonState : MonoBehaviour
{
    Transform Switcher;

    [SerializeField]
    private UnityEngine.UI.Button taminoButton, papagenoButton, paminaButton;
    [SerializeField]
    private ParticleSystem partikle;

    /// <summary>
    /// Indexed by each PlayerSwitcher's _myID, so ids must be 0 to 2; filled only when Start finds
    /// more than one player.
    /// </summary>
    private PlayerSwitcher[] _players;
    /// <summary>
    /// Every object tagged Player when Start ran, in no set order; swapAfterSec scans it for the
    /// selected unit.
    /// </summary>
    private GameObject[] playerUnsorted;
    GameObject taminoLargeButton, papagenoLargeButton, paminaLargeButton;

    /// <summary>
    /// The three flags mark which characters take part; OnEnable counts them and unSignPlayer
    /// clears them.
    /// </summary>
    public bool b_Tamino, b_Papageno, b_Pamina, isDiscoLevel;

    Transform Tamino, Papageno, Pamina, dot, dot2, lineL, lineR;

    /// <summary>
    /// Last id given to SwapInteractivityDisco; ShowButtons turns a 1 or 2 back into a disabled
    /// Papageno or Pamina button.
    /// </summary>
    private int lastPlayerStateOnDiscoLevel;
    /// <summary>
    /// Guards the one-time setup, because setMenu shifts positions additively and a second run
    /// would shift them again.
    /// </summary>
    private bool _wasEnabled;
    public int nuberOfPlayersAtStart;

    private void OnEnable()
    { PlayerSwitcher.OnPlayerClicked += OnSwap;
        if (_wasEnabled) return;
        _wasEnabled = true;
        Tamino = transform.FindChild("Tamino");
        Papageno = transform.FindChild("Papageno");
        Pamina = transform.FindChild("Pamina");
        dot = transform.FindChild("dot");
        dot2 = transform.FindChild("dot2");
        lineL = transform.FindChild("line L");
        lineR = transform.FindChild("line R");
        // Counts flagged characters; with Tamino and Pamina flagged this gives 2, which setMenu
        // lays out as a two-button menu.
        int _no = 0;
        if (b_Tamino) _no++;
        if (b_Pamina) _no++;
        if (b_Papageno) _no++;
        setMenu(_no);
        if (isDiscoLevel) HideButtons();
        nuberOfPlayersAtStart = _no;

    }
   
    private void OnDisable() { PlayerSwitcher.OnPlayerClicked -= OnSwap;
     }
    public void HideButtons()
    {
        Tamino.gameObject.SetActive(false);
		Papageno.gameObject.SetActive(false);
		Pamina.gameObject.SetActive(false);
		dot.gameObject.SetActive(false);
		dot2.gameObject.SetActive(false);
		lineL.gameObject.SetActive(false);
		lineR.gameObject.SetActive(false);
    }
    /// <summary>
    /// Restores which button is disabled from the last disco id: 1 disables Papageno, 2 disables
    /// Pamina, anything else leaves interactability as it was. Tamino and the second dot appear
    /// only with more than two players.
    /// </summary>
    public void ShowButtons(int _numberOfPlayersOnBoard)
    {
        if (lastPlayerStateOnDiscoLevel == 1)
        {
            switchPapageno(false);
            switchPamina(true);
        }
        else if (lastPlayerStateOnDiscoLevel == 2)
        {
            switchPapageno(true);
            switchPamina(false);
        }
        Papageno.gameObject.SetActive(true);
        Pamina.gameObject.SetActive(true);
        dot.gameObject.SetActive(true);
        
        if(_numberOfPlayersOnBoard>2)
        {
			Tamino.gameObject.SetActive(true);
            dot2.gameObject.SetActive(true);
        }
        lineL.gameObject.SetActive(true);
        lineR.gameObject.SetActive(true);
    }
    /// <summary>
    /// Only counts of 2 and 3 change anything; offsets are added to the current anchored positions,
    /// so the layout is expected to start unshifted.
    /// </summary>
    public void setMenu(int _numberOfPlayersOnBoard)
    {
        int _numberOfPlayerrs = _numberOfPlayersOnBoard;

        Vector2[] notchWith2and1 = new Vector2[] { new Vector2(110f, 0), new Vector2(79f, 0), new Vector2(90f, 0), new Vector2(95f, 0) };//dot
        Vector2[] buttonWith2and2 = new Vector2[] { new Vector2(-85f, 0), new Vector2(-75f, 0), new Vector2(75f, 0), new Vector2(85f, 0), new Vector2(-75f, 0), new Vector2(-80f, 0) };//button
        Vector2[] linesWith3 = new Vector2[] {new Vector2(68f,0),new Vector2(25,0),};//line

        Transform[] _player = new Transform[_numberOfPlayerrs];

        if (_numberOfPlayerrs == 3)
        {
            _player = new Transform[] { Tamino, Papageno, Pamina };

            // On iPhone both lines are doubled in y scale, lineR moved 25 units left and lineL 25
            // units right.
            if (PublicStatics.isiPhone)
            {
                lineR.localScale = new Vector3(1f, 2, 1);
                lineR.GetComponent<RectTransform>().anchoredPosition -=linesWith3[1];
                lineL.localScale = new Vector3(1f, 2, 1);
                lineL.GetComponent<RectTransform>().anchoredPosition +=linesWith3[1];
            }


        }
        else if (_numberOfPlayerrs == 2)
        {
            int _i = 0;
            if (b_Tamino) { _player[_i] = Tamino; Tamino.gameObject.SetActive(true); _i++; }
            else Tamino.gameObject.SetActive(false);
            if (b_Papageno) { _player[_i] = Papageno; Papageno.gameObject.SetActive(true); _i++; }
            else Papageno.gameObject.SetActive(false);
            if (b_Pamina) { _player[_i] = Pamina; Pamina.gameObject.SetActive(true); _i++; }
            else Pamina.gameObject.SetActive(false);

            // Papageno and Pamina shift left by 85 and 75 with the dot right by 110; Tamino and
            // Pamina shift right 75 and left 80, dot 95; otherwise Tamino and Papageno shift right
            // 75 and 85, dot 79.
            if (b_Pamina && b_Papageno) {Papageno.GetComponent<RectTransform>().anchoredPosition +=buttonWith2and2[0];Pamina.GetComponent<RectTransform>().anchoredPosition +=buttonWith2and2[1];dot.GetComponent<RectTransform>().anchoredPosition +=notchWith2and1[0];}
            else if (b_Pamina && b_Tamino) {Tamino.GetComponent<RectTransform>().anchoredPosition -=buttonWith2and2[4];Pamina.GetComponent<RectTransform>().anchoredPosition +=buttonWith2and2[5];dot.GetComponent<RectTransform>().anchoredPosition +=notchWith2and1[3];}
            else {Tamino.GetComponent<RectTransform>().anchoredPosition +=buttonWith2and2[2];Papageno.GetComponent<RectTransform>().anchoredPosition +=buttonWith2and2[3];dot.GetComponent<RectTransform>().anchoredPosition +=notchWith2and1[1];}
            
            // Both lines move 68 units, lineL right and lineR left, and the second dot is hidden.
            lineL.GetComponent<RectTransform>().anchoredPosition +=new Vector2(linesWith3[0].x,0);
            lineR.GetComponent<RectTransform>().anchoredPosition -=new Vector2(linesWith3[0].x,0);
            dot2.gameObject.SetActive(false);
        }
        
    }

    /// <summary>
    /// Reactivates every menu element, then for a two-player start hides the unflagged character
    /// and the second dot; positions are not recomputed.
    /// </summary>
    public void showMenu()
    {
        Tamino.gameObject.SetActive(true);
		Papageno.gameObject.SetActive(true);
		Pamina.gameObject.SetActive(true);
		dot.gameObject.SetActive(true);
		dot2.gameObject.SetActive(true);
		lineL.gameObject.SetActive(true);
		lineR.gameObject.SetActive(true);

        int _numberOfPlayerrs = nuberOfPlayersAtStart;
        Transform[] _player = new Transform[_numberOfPlayerrs];

        if (_numberOfPlayerrs == 2)
        {
            int _i = 0;
            if (b_Tamino) { _player[_i] = Tamino; Tamino.gameObject.SetActive(true); _i++; }
            else Tamino.gameObject.SetActive(false);
            if (b_Papageno) { _player[_i] = Papageno; Papageno.gameObject.SetActive(true); _i++; }
            else Papageno.gameObject.SetActive(false);
            if (b_Pamina) { _player[_i] = Pamina; Pamina.gameObject.SetActive(true); _i++; }
            else Pamina.gameObject.SetActive(false);
			dot2.gameObject.SetActive(false);
		}
	}
	// Use this for initialization
	void Start ()
	{
	   OnStartInitizalize();
	}

    public void OnStartInitizalize()
    {
        // With zero or one Player object nothing is set up, leaving the button images and _players
        // null.
        playerUnsorted = GameObject.FindGameObjectsWithTag("Player");
        int firstPicked = 99;
        if (playerUnsorted.Length > 1)
        {
            taminoLargeButton = taminoButton.transform.Find("Image").gameObject;
            papagenoLargeButton = papagenoButton.transform.Find("Image").gameObject;
            paminaLargeButton = paminaButton.transform.Find("Image").gameObject;
            _players = new PlayerSwitcher[3];
            // Disables the button of the character PublicStatics.FirstId names; other values leave
            // all three as they were.
            if (PublicStatics.FirstId == 0)
            {
                switchTamino(false);
                switchPapageno(true);
                switchPamina(true);

            }
            else if (PublicStatics.FirstId == 1)
            {
                switchTamino(true);
                switchPapageno(false);
                switchPamina(true);
            }
            else if (PublicStatics.FirstId == 2)
            {
                switchTamino(true);
                switchPapageno(true);
                switchPamina(false);
            }

         
                for (int i = 0; i < playerUnsorted.Length; i++)
                {
                    // A duplicate _myID overwrites the earlier entry, and an id outside 0 to 2
                    // throws.
                    _players[playerUnsorted[i].GetComponent<PlayerSwitcher>()._myID] = playerUnsorted[i].GetComponent<PlayerSwitcher>();
                }
        }
        
    }

    public void HideMenu()
    {
		Tamino.gameObject.SetActive(false);
		Papageno.gameObject.SetActive(false);
		Pamina.gameObject.SetActive(false);
		dot.gameObject.SetActive(false);
		dot2.gameObject.SetActive(false);
		lineL.gameObject.SetActive(false);
		lineR.gameObject.SetActive(false);
    }

    void OnSwap(int id)
    {
        SwapInteractivity(id);
        GameControler.Instance.SwitchPlayer(id);
    }
    public void SwapInteractivity(int id)
    {
        // 99 marks an unknown character: the choice is resolved from unit selection after a delay,
        // and only while this object is active, since coroutines need an active object.
        if(id==99)
        {
            if (gameObject.activeSelf)
            {
                StartCoroutine(swapAfterSec());
            }
        }
        else
        {
            //for more player choose
             if(PublicStatics._UnitsTab[id] == PublicStatics.unit)
             return;

            // Ids 0 to 2 disable their own button, enable the other two and move the particle onto
            // that character; other ids change nothing once past the table check above.
            if (id == 0)
            {
                switchTamino(false);
                switchPapageno(true);
                switchPamina(true);

                playParticle(_players[0].transform);

            }
            else if (id == 1)
            {
                switchTamino(true);
                switchPapageno(false);
                switchPamina(true);

                playParticle(_players[1].transform);
            }
            else if (id == 2)
            {
                switchTamino(true);
                switchPapageno(true);
                switchPamina(false);

                playParticle(_players[2].transform);
            }
        }
    }
    /// <summary>
    /// The disco variant only records the id for ShowButtons and plays the particle for ids 1 and
    /// 2; buttons are left untouched here.
    /// </summary>
    public void SwapInteractivityDisco(int id)
    {
        if (id == 99)
        {
            if (gameObject.activeSelf)
            {
                StartCoroutine(swapAfterSec());
            }
        }
        else
        {
            lastPlayerStateOnDiscoLevel = id;
            if (id == 1)
                playParticle(_players[1].transform);
            else if (id == 2)
                playParticle(_players[2].transform);
        }
    }
    /// <summary>
    /// With no unit selected after 0.1 seconds, _id stays 99 and SwapInteractivity restarts this
    /// coroutine, so it polls until a selection appears; with several selected, the last in the
    /// array wins.
    /// </summary>
    public IEnumerator swapAfterSec()
    {
        int _id = 99;
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < playerUnsorted.Length; i++)
        {
            if (playerUnsorted[i].GetComponent<Apex.Units.UnitComponent>().isSelected) { _id = playerUnsorted[i].GetComponent<PlayerSwitcher>()._myID; }
        }
        SwapInteractivity(_id);
    }
    /// <summary>
    /// False marks the character in control: its button stops responding and its Image hides.
    /// </summary>
    void switchTamino(bool _onOff)
    {
        taminoButton.interactable = _onOff;
        taminoLargeButton.SetActive(_onOff);
    }

    void switchPapageno(bool _onOff)
    {
        papagenoButton.interactable = _onOff;
        papagenoLargeButton.SetActive(_onOff);
    }

    void switchPamina(bool _onOff)
    {
        paminaButton.interactable = _onOff;
        paminaLargeButton.SetActive(_onOff);
    }

    /// <summary>
    /// Reparents the single particle system so it follows the character, 0.6 units above its pivot
    /// in local space, then restarts it.
    /// </summary>
    void playParticle(Transform _parent)
    {
        partikle.transform.parent = _parent;
        partikle.transform.localPosition = new Vector3(0, 0.6f, 0);
        partikle.Play();
    }

    /// <summary>
    /// Drops a character by queue number 0, 1 or 2 and unregisters it; the menu layout is not
    /// rebuilt here.
    /// </summary>
    public void unSignPlayer(int _queueNr)
    {

        if (_queueNr == 0)
        {
            b_Tamino = false;

			PublicStatics.UnRegisterUnit(0);
		}
        else if (_queueNr == 1)
        {
            b_Papageno= false;

			PublicStatics.UnRegisterUnit(1);
		}
        else if (_queueNr == 2)
        {
            b_Pamina = false;

			PublicStatics.UnRegisterUnit(2);
		}

    }
}
