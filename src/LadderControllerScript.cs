/*
 * Works out how tall the ladder on this block should be by raycasting upward, has
 * LadderBuilderScript show that height, and keeps an Apex navigation connector portal between the
 * ladder's foot and its top. Height is rebuilt at Start, then every frame while a drag is in
 * progress and nobody is on the ladder. GoUp, GoDown and FreeLadder count climbers and lock the
 * block the climber is heading for, the end block when climbing up and this block when climbing
 * down. Each Go call needs a matching FreeLadder to unlock that block and reset the global ladder
 * flag.
 */
using System;
using UnityEngine;
using Apex.WorldGeometry;

[RequireComponent(typeof(LadderBuilderScript))]
[RequireComponent(typeof(swipeBox))]
public class LadderControllerScript : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Kontener na klocki w ktorym znajduje sie drabina")]
    GameBoardScript _gameBoard;

    [SerializeField]
    [Tooltip("swipeBox na klocku drabiny")]
    swipeBox _swipeBox;

    [SerializeField]
    [Tooltip("Wizualizacja budowania drabiny")]
    LadderBuilderScript _ladderBuilder;

    [SerializeField]
    [Tooltip("Warstwa uzywana do raycastowania")]
    private LayerMask _layerToRaycast;

    [SerializeField]
    [Tooltip("Offset przy tworzeniu dolnego portalu")]
    float _bottomOffset = 0.5f;
    [SerializeField]
    [Tooltip("Offset przy tworzeniu gornego portalu")]
    float _topOffset = 1.25f;
    /// <summary>
    /// Both portal volumes are cubes with this edge length.
    /// </summary>
    float _portalSize = 0.25f;

    GridPortalComponent _portal;
    PortalActionLadderComponent _action;

    /// <summary>
    /// Go calls not yet matched by FreeLadder.
    /// </summary>
    int _ladderIsInUse;
    public LadderBuilderScript LadderBuilder { get { return _ladderBuilder; } }
    /// <summary>
    /// Block found at the top of the ladder by GetAvailableHeight; null when the ladder has no
    /// height.
    /// </summary>
    swipeBox _endLadder;
    public swipeBox EndLadder { get { return _endLadder; } }

    /// <summary>
    /// Hold only the latest Go call's direction and climber kind, so with overlapping climbs
    /// FreeLadder acts on the last one.
    /// </summary>
    bool _goUp, _monkey;

    public void Start()
    {
        BuildLadder();
    }

    public void GoUp(bool monkey)
    {
        _goUp = true;
        _monkey = monkey;
        _ladderIsInUse++;
        // Counts users so overlapping climbs keep the ladder marked in use; a monkey climb neither
        // sets nor clears the global flag, which a player may hold on another ladder.
        PublicStatics.usingLadder |= !monkey;
        if (_endLadder != null)
        {
            // Climbing up locks the block at the top.
            _endLadder.unMovable = true;
        }
        CheckAchievement();
    }

    public void GoDown(bool monkey)
    {
        _goUp = false;
        _monkey = monkey;
        _ladderIsInUse++;
        PublicStatics.usingLadder |= !monkey;
        // Climbing down locks this block.
        _swipeBox.unMovable = true;
        CheckAchievement();
    }

    public void FreeLadder()
    {
        _ladderIsInUse--;
        if (!_monkey)
        {
            // The global flag now shows whether any climb of this ladder is still going on.
            PublicStatics.usingLadder = LadderIsInUse;
        }
        // Unlocks the block that GoUp or GoDown locked.
        if (!_goUp)
        {
            _swipeBox.unMovable = false;
        }
        else if (_endLadder != null)
        {
            _endLadder.unMovable = false;
        }
    }

    public bool LadderIsInUse { get { return _ladderIsInUse != 0; } }

    public void Update()
    {
        // Recomputing only while nobody climbs means the ladder never changes under a climber.
        if (!LadderIsInUse && PublicStatics.drag)
        {
            BuildLadder();
        }
    }

    private void BuildLadder()
    {
        // A height of 0 skips the portal work but still goes to the builder, which shrinks the
        // ladder away.
        float height = GetAvailableHeight();
        if (height > 0)
        {
            // Portals use the swipeBox's fixed grid x and z with this block's current y.
            _swipeBox.UpdatePositionTab();
            Vector3 pos = new Vector3(_swipeBox.fixedPosX, transform.position.y, _swipeBox.fixedPosZ);
            // Bottom portal is shifted sideways by _bottomOffset box sizes, the top one by
            // _topOffset box sizes and raised by height; with boxSize 2 that is 1 unit and 2.5
            // units to the right.
            Bounds bottomPortalBounds = new Bounds(pos + transform.right * _gameBoard.boxSize * _bottomOffset,
                        Vector3.one * _portalSize);
            Bounds topPortalBounds = new Bounds(pos + transform.right * (_gameBoard.boxSize * _topOffset) + Vector3.up * height,
                        Vector3.one * _portalSize);
            if (_portal == null)
            {
                _portal = GridPortalComponent.Create<PortalActionLadderComponent>(gameObject, PortalType.Connector,
                    bottomPortalBounds, topPortalBounds, "ledderPortal", out _action);
            }
            else if (_portal.portalOne != bottomPortalBounds || _portal.portalTwo != topPortalBounds)
            {
                // Reached only when either bound changed; Bounds equality compares both center and
                // size.
                Destroy(_portal);
                _portal = GridPortalComponent.Create<PortalActionLadderComponent>(gameObject, PortalType.Connector,
                    bottomPortalBounds, topPortalBounds, "ledderPortal", out _action);
            }
        }
        _ladderBuilder.BuildLadder(height);
    }

    /// <summary>
    /// A first ray straight up from this block finds the nearest obstacle above as a ceiling; if
    /// that is a Player, it casts again from one unit above the player. A second cast from a column
    /// two units along transform.right collects candidate top blocks, and the ladder ends on one
    /// only if it is lower than that ceiling. Both distances are rounded to grid steps by
    /// PrepareRoundedDist.
    /// </summary>
    private float GetAvailableHeight()
    {
        RaycastHit hit;

        float highestRound = 0;
        //Pierwszy check, dla obecnego klocka
        if (Physics.Raycast(transform.position, Vector3.up, out hit, _gameBoard.boxSize * _gameBoard.boardSize, _layerToRaycast))
        {
            if (hit.transform.tag == "Player")
            {   //okej, byles wysoko zdrapany. Teraz wezmy jeszcze raz
                if (Physics.Raycast(hit.transform.position + Vector3.up, Vector3.up, out hit, _gameBoard.boardSize * _gameBoard.boxSize, _layerToRaycast))
                {
                    highestRound = PrepareRoundedDist(hit.transform.position.y - transform.position.y);
                }
            }
            else
            {
                highestRound = PrepareRoundedDist(hit.transform.position.y - transform.position.y);
            }
        }

        //drugi Check dla kolumny wysunietej 2 w prawo
        RaycastHit[] allHits = Physics.RaycastAll(transform.position + transform.right * 2, Vector3.up,
          _gameBoard.boxSize * _gameBoard.boardSize, _layerToRaycast);
        // Sorted nearest first, so the backward loop below examines the farthest hit first.
        Array.Sort(allHits, (hit1, hit2) => hit1.distance.CompareTo(hit2.distance));

        if (allHits.Length > 0)
        {            
            float lastHeight = 0;
            // Takes the highest hit that is below any ceiling, walkable, below board height, and
            // more than one box below the hit examined before it, which leaves room above it. With
            // boxSize 1 and rounded hits at 2, 5 and 6 where 6 is NotWalkable: 6 is rejected, 5 is
            // only 1 below 6, and 2 is accepted.
            for (int i = allHits.Length; i-- > 0;)
            { 
                float rounded = Mathf.Min(_gameBoard.boardSize * _gameBoard.boxSize, PrepareRoundedDist(allHits[i].transform.position.y - transform.position.y));
                // highestRound of 0 means the first check found no ceiling.
                if (highestRound == 0 || highestRound > rounded)
                {
                    if (lastHeight == 0 || lastHeight - rounded > _gameBoard.boxSize)
                    {
                        if (allHits[i].transform.tag != "NotWalkable" && rounded < (_gameBoard.boxSize * _gameBoard.boardSize))
                        {
                            swipeBox newEndLadder = allHits[i].transform.GetComponent<swipeBox>();
                            if (newEndLadder != null && newEndLadder != _endLadder)
                            {
                                if (_portal != null)
                                {
                                    Destroy(_portal);                                    
                                    // Destroy takes effect at the frame's end: BuildLadder must make
                                    // the new portal even when its bounds match the old one.
                                    _portal = null;
                                }
                                _endLadder = newEndLadder;
                            }
                            // The rounded distance to the accepted block becomes the ladder
                            // height.
                            return rounded;
                        }
                    }
                }
                lastHeight = rounded;
            }
        }
        // No suitable block: the portal goes, the end block is cleared and the height is 0.
        if (_portal != null)
        {
            Destroy(_portal);
        }
        _endLadder = null;
        return 0;
    }

    /// <summary>
    /// Rounds to the nearest integer and adds one when the result is not a multiple of boxSize;
    /// with boxSize 2, 2.6 rounds to 3 and becomes 4, while 4.2 stays 4.
    /// </summary>
    private float PrepareRoundedDist(float dist)
    {
        float rounded = Mathf.Round(dist);
        if (rounded % _gameBoard.boxSize != 0)
        {
            rounded++;
        }
        return rounded;
    }

    private void CheckAchievement()
    {
        if (GameCenterManagerScript.Instance)
        {
            GameCenterManagerScript.Instance.Achieved(3);
        }
    }
}
