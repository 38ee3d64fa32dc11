/*
 * Turns mouse presses, releases and drags into SendMessage calls on the object under the cursor.
 * While PublicStatics.isPaused is set, Update ignores all input. On a press it raycasts through
 * GetClickedGameObject and stores the result in clickedGmObj. Release and drag messages for every
 * button then go to that stored target, and the method names come from the public string fields.
 * Camera shake, lift use and the disco controller also block left presses.
 */
using UnityEngine;

public class ClickDetector : MonoBehaviour {
    public bool HandleLeftClick = true;
    public string OnLeftClickMethodName = "OnLeftClick";

    public bool HandleRightClick = false;
    public bool HandleMiddleClick = false;
    public string OnRightClickMethodName = "OnRightClick";
    public string OnMiddleClickMethodName = "OnMiddleClick";

    public bool HandleLeftRealese = true;
    public string OnLeftReleaseMethodName = "OnLeftUp";
    public bool HandleRightRealese = false;
    public bool HandleMiddleRealese = false;
    public string OnRightReleaseMethodName = "OnRightUp";
    public string OnMiddleReleaseMethodName = "OnMiddleUp";

    public bool HandleLeftDrag = true;
    public string OnLeftDragMethodName = "OnLeftDrag";
    public bool HandleRightDrag = false;
    public bool HandleMiddleDrag = false;
    public string OnRightDragMethodName = "OnRightDrag";
    public string OnMiddleDragMethodName = "OnMiddleDrag";
    /// <summary>
    /// Reassigned on every raycast in GetClickedGameObject, so a value set in the Inspector is
    /// replaced.
    /// </summary>
    public LayerMask layerMask;
	/// <summary>
	/// Targets of the latest press. Release and drag messages go to these, and they stay set after
	/// release until a later press replaces them.
	/// </summary>
	public GameObject[] clickedGmObj;
    /// <summary>
    /// World-space hit point of the chosen target, set in GetClickedGameObject.
    /// </summary>
    public Vector3 PlaceOnBlock; 

    private Vector2 LeftMouseClick;
    private Vector2 RightMouseClick;
    private Vector2 MiddleMouseClick;
	private bool _exitDoorClicked;
	private GameObject _exitDoorObject;
	/// <summary>
	/// Minimum cursor travel in screen pixels from the press point before drag messages are sent.
	/// Start raises it to 10 on Android.
	/// </summary>
	private float _minDistance = 0.01f;
    private ShakeCamera shakeCam;
	private DiscoControler discoController;
	// Use this for initialization
	void Start () {
		if(Application.platform == RuntimePlatform.Android)
			_minDistance = 10.0f;
		shakeCam = Camera.main.GetComponent<ShakeCamera>();
		discoController = DiscoControler.Instance;
	}
	
	
	void Update () {
        // Lets one raycast serve every button pressed in the same frame.
        bool HasClicked = false;
        if (PublicStatics.isPaused)
            return;

		if (HandleLeftClick && Input.GetMouseButtonDown(0))
		{
            // Clearing happens before the early returns. So a press blocked by camera shake, a
            // lift or the disco controller also stops release and drag messages for the previous
            // target.
            clickedGmObj = null;
            if (shakeCam.CameraHasStartShake)
                return;
            if (PublicStatics.usingLift)
                return;
            if(DiscoControler.Instance)
                if (!DiscoControler.Instance.CanPlayerMove)
                    return;

		    if(!HasClicked)
            {
			    clickedGmObj = null;
			    clickedGmObj = GetClickedGameObject();
                HasClicked = true;
		    }

            if (clickedGmObj != null)
            {
				// The press position is stored only when something was hit. It is the origin that
				// the drag threshold is measured from.
				LeftMouseClick = Input.mousePosition;
	            for(int i = 0; i < clickedGmObj.Length; i++)
                    clickedGmObj[i].SendMessage(OnLeftClickMethodName, null, SendMessageOptions.DontRequireReceiver);
            }
        }

        if (HandleRightClick && Input.GetMouseButtonDown(1))
		{
            if (!HasClicked)
            {
                clickedGmObj = null;
                clickedGmObj = GetClickedGameObject();
                HasClicked = true;
            }

            if (clickedGmObj != null)
            {
				RightMouseClick = Input.mousePosition;
	            for(int i = 0; i < clickedGmObj.Length; i++)
					clickedGmObj[i].SendMessage(OnRightClickMethodName, null, SendMessageOptions.DontRequireReceiver);
			}
        }

        if (HandleMiddleClick && Input.GetMouseButtonDown(2))
		{
            if (!HasClicked)
            {
                clickedGmObj = null;
                clickedGmObj = GetClickedGameObject();
                HasClicked = true;
            }

            if (clickedGmObj != null)
            {
                MiddleMouseClick = Input.mousePosition;
	            for(int i = 0; i < clickedGmObj.Length; i++)
					clickedGmObj[i].SendMessage(OnMiddleClickMethodName, null, SendMessageOptions.DontRequireReceiver);
            }
        }

		if (HandleLeftRealese && Input.GetMouseButtonUp(0))
		{
			if (clickedGmObj != null)
				for(int i = 0; i < clickedGmObj.Length; i++)
					clickedGmObj[i].SendMessage(OnLeftReleaseMethodName, null, SendMessageOptions.DontRequireReceiver);		    
		}

		if (HandleRightRealese && Input.GetMouseButtonUp(1))
		{
			if (clickedGmObj != null)
				for(int i = 0; i < clickedGmObj.Length; i++)
					clickedGmObj[i].SendMessage(OnRightReleaseMethodName, null, SendMessageOptions.DontRequireReceiver);		    
		}

		if (HandleMiddleRealese && Input.GetMouseButtonUp(2))
		{
			if (clickedGmObj != null)
				for(int i = 0; i < clickedGmObj.Length; i++)
					clickedGmObj[i].SendMessage(OnMiddleReleaseMethodName, null, SendMessageOptions.DontRequireReceiver);		    
		}
		// Drag fires on frames after the press while the button is held, once the cursor is more
		// than _minDistance from the press point. With the Android value of 10, a 6-pixel wobble
		// sends nothing.
		if (HandleLeftDrag && Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && clickedGmObj != null)
            if (Vector2.Distance(LeftMouseClick, Input.mousePosition) > _minDistance)
		        for (int i = 0; i < clickedGmObj.Length; i++)
                    clickedGmObj[i].SendMessage(OnLeftDragMethodName, null, SendMessageOptions.DontRequireReceiver);

		if (HandleRightDrag && Input.GetMouseButton(1) && !Input.GetMouseButtonDown(1) && clickedGmObj != null)
			if (Vector2.Distance(RightMouseClick, Input.mousePosition) > _minDistance)
				for (int i = 0; i < clickedGmObj.Length; i++)
                    clickedGmObj[i].SendMessage(OnRightDragMethodName, null, SendMessageOptions.DontRequireReceiver);

		if (HandleMiddleDrag && Input.GetMouseButton(2) && !Input.GetMouseButtonDown(2) && clickedGmObj != null)
			if (Vector2.Distance(MiddleMouseClick, Input.mousePosition) > _minDistance)
				for (int i = 0; i < clickedGmObj.Length; i++)
                    clickedGmObj[i].SendMessage(OnMiddleDragMethodName, null, SendMessageOptions.DontRequireReceiver);
        
	}

    /// <summary>
    /// Returns a one-element array with the chosen object, or null. The first pass over the
    /// unsorted hits lets a layer 24 hit or a hit on the layer named Units decide the result,
    /// whichever comes first. A layer 24 hit returns that object, and a Units hit cancels the
    /// click. Otherwise the nearest hit on layer 9 (not tagged PlayerColider), 16 or 20 wins.
    /// </summary>
    GameObject[]
    GetClickedGameObject()
    {
		bool lift = false;
        layerMask = ((1 << 8) | (1 << 9) | (1 << 16) | (1 << 24) | (1 << 20));
        RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), Mathf.Infinity, layerMask);
		
		foreach(RaycastHit hit in hits)
		{
			if (hit.transform.gameObject.layer == 24)
            {
				PlaceOnBlock = hit.point;
				return new GameObject[1] { hit.transform.gameObject };
			}
			else if(LayerMask.LayerToName(hit.collider.gameObject.layer).Equals("Units"))
			{
				return null;//znaleziono unita
			}
		}
        if (hits.Length > 0)
        {
            // RaycastAll gives no order, so sorting by distance makes the nearest qualifying hit
            // win.
            System.Array.Sort(hits, delegate(RaycastHit hitOne, RaycastHit hitTwo) {
                return hitOne.distance.CompareTo(hitTwo.distance);
            });

            
            GameObject[] arrayToReturn = new GameObject[1];

			for (int i = 0; i < hits.Length; i++)
			{	
				
				if (hits[i].transform.gameObject.layer == 9 && hits[i].collider.gameObject.tag != "PlayerColider")
				{
					arrayToReturn[0] = hits[i].transform.gameObject;
					PlaceOnBlock = hits[i].point;
					// Picking a layer 9 target clears the flag on the exit door remembered from an
					// earlier layer 16 click.
					if (_exitDoorObject!= null)
						_exitDoorObject.GetComponent<LevelComplete>().ExitDoorClicked = false;
					return arrayToReturn;
				}
				else if(hits[i].transform.gameObject.layer == 16)
				{
					PlaceOnBlock = hits[i].point;
					arrayToReturn[0] = hits[i].transform.gameObject;
					// Every layer 16 hit sets _exitDoorClicked, but only an object with
					// LevelComplete is remembered and flagged.
					_exitDoorClicked = true;
					if(hits[i].transform.gameObject.GetComponent<LevelComplete>()){
						_exitDoorObject = hits[i].transform.gameObject;
						_exitDoorObject.GetComponent<LevelComplete>().ExitDoorClicked = true;
					}

					return arrayToReturn;
				}
				else if(hits[i].transform.gameObject.layer == 24)
				{
					PlaceOnBlock = hits[i].point;
					arrayToReturn[0] = hits[0].transform.gameObject;
					return arrayToReturn;
				}
				else if(hits[i].transform.gameObject.layer == 20)
				{
					PlaceOnBlock = hits[i].point;
					arrayToReturn[0] = hits[i].transform.gameObject;
					// Choosing a layer 20 object enters the first PuzzleEntrance under its root at
					// once. This happens during the raycast, before any click message is sent.
					if(hits[i].transform.root.GetComponentInChildren<PuzzleEntrance>())
					   	hits[i].transform.root.GetComponentInChildren<PuzzleEntrance>().EnterPuzzle();
					return arrayToReturn;
				}
			}
            
        }
		return null;	
    }
}
