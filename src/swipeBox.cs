/*
 * Drags a grid-aligned block across one face of a board with the mouse, pushing the blocks ahead
 * of it and snapping everything back onto the grid on release. A press anchors a plane through the
 * clicked point and ray-casts from the block's outer cells to collect the blocks along each axis.
 * On each drag frame the pointer is projected onto that plane and a dominant direction is picked.
 * Update then moves the block part of its gap to the pointer, or to its clamp, and carries the
 * blocks ahead unless one is locked or would leave the board. A turn squares the block to the grid
 * and searches again; on release the pushed blocks snap, the lists are cleared and the block snaps
 * on the next Update. OnLeftClick, OnLeftDrag and OnLeftUp must come in that order, because the
 * moves read neighbour lists that the press fills and the release clears.
 */
using UnityEngine;

public class swipeBox : MonoBehaviour 
{

	/// <summary>
	/// SizeX and SizeZ count 2-unit cells across the plate (scale 2*Size-0.1); SizeY sets the third
	/// scale axis directly and the number of ray rows.
	/// </summary>
	public int 				SizeX					= 1;
	public int 				SizeY					= 1;
	public int 				SizeZ					= 1;

	/// <summary>
	/// setClamps turns BoardSizeX and BoardSizeY into the far clamp limits.
	/// </summary>
	public int				BoardSizeX				= 6;
	public int				BoardSizeY				= 6;
	public int				BoardSizeZ				= 6;

	/// <summary>
	/// True once SnapToPosition has put the block on the grid; moveBlock clears it on the blocks it
	/// pushes and OnLeftDrag clears it on the dragged one, which tells snapPushed which blocks to
	/// snap.
	/// </summary>
	[System.NonSerialized]
	public 	bool 			snap;
	/// <summary>
	/// Set by OnLeftUp; Update snaps the block on its next frame, then clears this flag and
	/// PublicStatics.drag.
	/// </summary>
	public 	bool 			snapBlock;
	/// <summary>
	/// One of the three flags the locked property combines.
	/// </summary>
	public	bool			unMovable;
	public	bool			unWalkable;

	/// <summary>
	/// A lock that clearing unMovable does not lift: a closed cage, a tile hit by a second rock.
	/// </summary>
	public	bool			CantMoveNeverAndEver;

	/// <summary>
	/// Set while a lift carries the block.
	/// </summary>
	[System.NonSerialized]
	public	bool			isLerping;

	/// <summary>
	/// Marks a disco tile that never joins the shuffle; DiscoField and LockerCube read it.
	/// </summary>
	public	bool			isDiscoStaticField;
	
	/// <summary>
	/// While true, Update moves the block every frame; a drag past the threshold sets it, and
	/// release, a lock mid-drag or refresh on a locked block clear it.
	/// </summary>
	private bool 			isMoving;
	private bool 			isPushed;

	/// <summary>
	/// Limits for the block centre, computed once in setClamps from the position at Awake; the
	/// off-plate component is that position.
	/// </summary>
	private Vector3			ClampMax;
	private Vector3			ClampMin;
	
	/// <summary>
	/// Physics layer 9 only; FindNeighbours casts against it.
	/// </summary>
	private LayerMask		mask			= (1 << 9);
	
	/// <summary>
	/// Indexed [side, cell across, row]: rays for neighboursX run along +ForrwardVec (side 0) or
	/// -ForrwardVec (side 1), and rays for neighboursY along ±RightVec; each slot holds its hits
	/// nearest first.
	/// </summary>
	private swipeBox[,,][] neighboursX;
	private swipeBox[,,][] neighboursY;
	
	/// <summary>
	/// Ray origins that match the neighbour slots index for index; SetRayPositions rebuilds them.
	/// </summary>
	private Vector3[,,]		RayPositionsX;
	private Vector3[,,]		RayPositionsY;

	/// <summary>
	/// Has UpVec as its normal and passes through the clicked point; the pointer is projected onto
	/// it during a drag.
	/// </summary>
	private Plane			movePlane;

	/// <summary>
	/// currentDiredtion is the latest reading from setDirection; lastDirection is the one move last
	/// used; oldDirection is the last reading that was not Standing, used to detect a turn.
	/// </summary>
	private Direction		currentDiredtion;
	private Direction		lastDirection;

	private Direction		oldDirection;

	private bool			directionChanged;

	private	bool			speedRising;

	private	float			lastDist;

	/// <summary>
	/// Reference point for setDirection: the block position at the press, then the previous
	/// projected pointer point on every later drag frame.
	/// </summary>
	private Vector3			lastPos;
	/// <summary>
	/// The pointer projected onto movePlane, in world space; setOffset steps the block toward it.
	/// </summary>
	private Vector3			curMousePosition;
	/// <summary>
	/// lastMouseClickPos is the world point hit at the press, kept from earlier when the ray hits
	/// nothing; MouseClickPos is the press in screen pixels.
	/// </summary>
	private Vector3			lastMouseClickPos;
	private Vector3			MouseClickPos;

	/// <summary>
	/// Times of the press and release in seconds, compared by wasDragedShort.
	/// </summary>
	private	float			dragStartTime;
	private	float			dragStopTime;

	/// <summary>
	/// World positions of the block at the press and at the latest drag frame.
	/// </summary>
	private	Vector3			mouseDragFinish;
	private	Vector3			mouseDragStart;

	/// <summary>
	/// The board face the block lies on; it selects the axis vectors, the clamps and how pointer
	/// motion maps to directions.
	/// </summary>
	public Plate			thisPlane;

	/// <summary>
	/// Plate axes in world terms, set by setVec: forward and right span the plate and up is its
	/// normal.
	/// </summary>
	private Vector3			ForrwardVec;
	private Vector3			RightVec;
	private Vector3			UpVec;

	/// <summary>
	/// Grid-aligned local x and z, computed by UpdatePositionTab.
	/// </summary>
	public	int				fixedPosX;
	public	int				fixedPosZ;

	private	Transform		_myTransform;

	/// <summary>
	/// The arrays and setVec must come before SnapToPosition, which rebuilds ray origins from them,
	/// and before the plane, which uses UpVec. The arrays are sized here from SizeX, SizeY and
	/// SizeZ, and later loops index them by the same fields, so those sizes must stay fixed
	/// afterwards.
	/// </summary>
	void Awake()
	{
		isMoving 		= false;
		isPushed 		= false;
		snapBlock 		= false;
		
		_myTransform 	= transform;
		
		neighboursX		= new swipeBox[2,SizeX,SizeY][];
		neighboursY		= new swipeBox[2,SizeZ,SizeY][];
		
		RayPositionsX	= new Vector3[2,SizeX,SizeY];
		RayPositionsY 	= new Vector3[2,SizeZ,SizeY];
		
		setVec();
		setBoxSize();
		setClamps();
		
		SnapToPosition();
		
		
		SetRayPositions();
		
		movePlane		= new Plane(UpVec,transform.position);
	}

	void OnLeftClick()
	{
		directionChanged		= false;

		lastPos 				= transform.position;

		MouseClickPos			= Input.mousePosition;

		dragStartTime			= Time.time;
		
		mouseDragStart			= _myTransform.position;

		Ray mousePositionRay	= Camera.main.ScreenPointToRay(Input.mousePosition);
		
		RaycastHit mouseObjectHit= new RaycastHit();
		
		
		// When the pointer ray hits a collider, its point anchors the plane; otherwise the point
		// from an earlier press is reused.
		if(Physics.Raycast(mousePositionRay,out mouseObjectHit,mask) && mouseObjectHit.collider)
		{
			lastMouseClickPos		= mouseObjectHit.point;
		}

		SetPlane(lastMouseClickPos);

		// Neighbours are sampled on each click and each turn of the drag.
		FindNeighbours();
	}
	
	void OnLeftDrag()
	{
		// The distance is in screen pixels, so the drag starts once the pointer has moved about
		// half a pixel from the press.
		if(!locked && Vector3.Distance(MouseClickPos,Input.mousePosition) > 0.5f)
		{
			snap					= false;

			PublicStatics.drag		= true;

			// Projects the pointer and sets currentDiredtion and directionChanged, which the turn
			// below reads.
			setMouseMovement();

			mouseDragFinish		= _myTransform.position;

			float dist			= Vector3.Distance(mouseDragStart,mouseDragFinish);

			// A turn lines the block up with the grid on the axis it leaves and looks for the blocks
			// on its new path; the ones pushed so far snap.
			if(directionChanged)
			{
				manageDirectionChange();
				snapPushed(neighboursX);
				snapPushed(neighboursY);
				SetRayPositions();
				FindNeighbours();
			}

			isMoving 				= true;
		}
		else if(locked)
		{
			// A block locked mid-drag stops where it is and snaps on release.
			isMoving				= false;
		}

		// From here on lastPos is the previous pointer point, so setDirection compares successive
		// drag samples instead of the block position.
		lastPos					= curMousePosition;


	}
	
	void OnLeftUp()
	{

		isMoving			= false;

		dragStopTime		= Time.time;

		if(wasDragedShort())
			moveBlockOne();

		snapPushed(neighboursX);
		snapPushed(neighboursY);

		// The slots become null; snapPushed skips them, and only the next press refills them.
		clearNeighbours();

		// The block itself snaps in Update on the next frame.
		snapBlock			= true;	
	}


	void Update () 
	{
		// While moving, a Standing reading falls back to lastDirection, so the block keeps easing
		// along its last axis while the pointer rests.
		if(isMoving && currentDiredtion != Direction.Standing)
		{
			move(currentDiredtion);
		}
		else if (isMoving && currentDiredtion == Direction.Standing)
		{
			move(lastDirection);
		}

		if(snapBlock)
		{
			SnapToPosition();
			
			snapBlock = false;

			PublicStatics.drag = false;
		}


	}
	
	void setBoxSize()
	{
		
		// Each cell is 2 units, trimmed by 0.1 so that neighbouring blocks are not flush: SizeX=1
		// gives an x scale of 1.9 and SizeX=3 gives 5.9.
		_myTransform.localScale = new Vector3(2*SizeX-0.1f,SizeY,2*SizeZ-0.1f);
	}
	
	void setVec()
	{
		switch(thisPlane)
		{
			case Plate.Bottom:
				ForrwardVec = Vector3.forward;
				RightVec	= Vector3.right;
				UpVec		= Vector3.up;
			break;
			
			case Plate.Right:
				ForrwardVec = -1*Vector3.up;
				RightVec	= Vector3.right;
				UpVec		= Vector3.forward;
			break;
			
			case Plate.Left:
				ForrwardVec = Vector3.forward;
				RightVec	= Vector3.up;
				UpVec		= -1*Vector3.right;
			break;
		}
	}

	/// <summary>
	/// Keeps the whole block inside a board 2*BoardSize units wide; the near limits put the block's
	/// edge at 0. With BoardSizeX=BoardSizeY=6 and a one-cell block, x runs from -11 to -1 and the
	/// other plate axis from 1 to 11. On the Right plate ClampMin.y (11) lies above ClampMax.y (1),
	/// and on the Left plate ClampMin.z lies above ClampMax.z; setOffset and pastEdge compare
	/// against these exact pairs.
	/// </summary>
	private void setClamps()
	{
		
		float farLimitX 		= (-BoardSizeX*2)+SizeX;
		float nearLimitX 		= (-SizeX);

		float farLimitY 		= BoardSizeY*2-SizeZ;
		float nearLimitY 		= (SizeZ);

		switch(thisPlane)
		{
			case Plate.Bottom:
				ClampMax = new Vector3(nearLimitX,transform.position.y,farLimitY);
				ClampMin = new Vector3(farLimitX,transform.position.y, nearLimitY);
				break;
				
			case Plate.Right:
				ClampMax = new Vector3(nearLimitX,nearLimitY,transform.position.z);
				ClampMin = new Vector3(farLimitX,farLimitY,transform.position.z);
				break;
			case Plate.Left:
				ClampMin = new Vector3(transform.position.x,farLimitX,farLimitY);
				ClampMax = new Vector3(transform.position.x,nearLimitX,nearLimitY);
				break;
		}
	}
	
	/// <summary>
	/// The names follow world axes, not the screen: in setDirection and move, Left is +x and Right
	/// is -x.
	/// </summary>
	public  enum Direction
	{
		Standing,
		Left,
		Right,
		Up,
		Down,
		Back,
		Forrward
	}
	
	public  enum Plate
	{
		Bottom,
		Right,
		Left
	}
	
	/// <summary>
	/// Grids only local x and z and keeps local y. The ray origins are rebuilt because the block
	/// has moved, and snap marks the block as done for snapPushed.
	/// </summary>
	private void SnapToPosition()
	{
		UpdatePositionTab();
	
		_myTransform.localPosition = new Vector3(fixedPosX,_myTransform.localPosition.y,fixedPosZ);

		SetRayPositions();

		snap = true;
	}

	public void UpdatePositionTab()
	{

		// Rounds, then fixes the parity: cells are 2 units wide, so a block an odd number of cells
		// wide is centred on an odd coordinate and an even-width block on an even one. A wrong
		// parity steps one unit toward where the block sits: with SizeX=1, x=-4.3 rounds to -4 and
		// becomes -5, and x=-3.6 also rounds to -4 but becomes -3.
		int PosZinTab = (int)(Mathf.Round(_myTransform.localPosition.z));
		int PosXinTab = (int)(Mathf.Round(_myTransform.localPosition.x));

		if(SizeX % 2 != 0)
		{
			// C# % keeps the sign, so -5 % 2 is -1; testing != 0 instead of == 1 lets negative
			// positions count as odd.
			if(PosXinTab%2 != 0)
			{
				fixedPosX = PosXinTab;
			}
			else if(_myTransform.localPosition.x < PosXinTab)
			{
				fixedPosX = PosXinTab-1;
			}
			else
			{
				fixedPosX = PosXinTab+1;
			}
		}
		else
		{
			if(PosXinTab%2 == 0)
			{
				fixedPosX = PosXinTab;
			}
			else if(_myTransform.localPosition.x < PosXinTab)
			{
				fixedPosX = PosXinTab-1;
			}
			else
			{
				fixedPosX = PosXinTab+1;
			}
		}
		
		if(SizeZ % 2 != 0)
		{
			if(PosZinTab%2 != 0)
			{
				fixedPosZ = PosZinTab;
			}
			else if(_myTransform.localPosition.z < PosZinTab)
			{
				fixedPosZ = PosZinTab-1;
			}
			else
			{
				fixedPosZ = PosZinTab+1;
			}
		}
		else
		{
			if(PosZinTab % 2 == 0)
			{
				fixedPosZ = PosZinTab;
			}
			else if(_myTransform.localPosition.z < PosZinTab)
			{
				fixedPosZ = PosZinTab-1;
			}
			else
			{
				fixedPosZ = PosZinTab+1;
			}
		}
	}

	/// <summary>
	/// Places one origin per cell in the block's outermost cells. Origins for neighboursX sit
	/// (SizeZ-1) units along ±ForrwardVec, and origins for neighboursY sit (SizeX-1) units along
	/// ±RightVec; both spread 2 units apart across the other axes. For SizeX=3 the offsets across
	/// are -2, 0 and 2; for a 1×1×1 block every origin is the centre.
	/// </summary>
	public void SetRayPositions()
	{
		for(int x = 0; x <SizeX ;x++)
		{
			
			for(int z = 0; z < SizeY; z++)
			{
				// Uses world transform.position at the call: Awake, each snap, refresh and every
				// frame of a lift ride.
				RayPositionsX[0,x,z]  = transform.position 
				+ ForrwardVec*(SizeZ-1) 
					+ RightVec*(-(SizeX-1)+x*2)
					+ UpVec*(-(SizeY-1)+z*2);

				RayPositionsX[1,x,z]  = transform.position 
				+ ForrwardVec*(-1)*(SizeZ-1)
					+ RightVec*(-(SizeX-1)+x*2)
					+ UpVec*(-(SizeY-1)+z*2);
			}
		}

		for(int x = 0; x <SizeZ;x++)
		{
			
			for(int z = 0; z < SizeY; z++)
			{
				RayPositionsY[0,x,z]  = transform.position 
					+ RightVec*(SizeX-1) 
					+ ForrwardVec*(-(SizeZ-1)+x*2)
					+ UpVec*(-(SizeY-1)+z*2);
				
				RayPositionsY[1,x,z]  = transform.position 
					+ RightVec*(-1)*(SizeX-1) 
					+ ForrwardVec*(-(SizeZ-1)+x*2)
					+ UpVec*(-(SizeY-1)+z*2);
			}
		}
	}
	
	void SetPlane(Vector3 mouseClick)
	{
		movePlane = new Plane(UpVec,mouseClick);
	}
	
	void FindNeighbours()
	{

		RaycastHit[]	rayHits;

		swipeBox[] boxList;

		for(int x = 0; x <SizeX ;x++)
		{
			for(int z = 0; z < SizeY; z++)
			{	
				// A length of 12 units covers six 2-unit cells. RaycastAll returns hits in no set
				// order, so each list is sorted nearest first.
				rayHits = Physics.RaycastAll(RayPositionsX[0,x,z],ForrwardVec,12.0f,mask);
				neighboursX[0,x,z] = new swipeBox[rayHits.Length];

				boxList = new swipeBox[rayHits.Length];

				System.Array.Sort(rayHits,(hitOne,hitTwo) => hitOne.distance.CompareTo(hitTwo.distance));
				
				for(int i = 0; i < rayHits.Length; i++)
				{
					// A hit on layer 9 without swipeBox stores null, which moveBlock skips.
					boxList[i] = rayHits[i].collider.gameObject.GetComponent<swipeBox>();
				}

				neighboursX[0,x,z]  = boxList;



				rayHits = Physics.RaycastAll(RayPositionsX[1,x,z],-ForrwardVec,12.0f,mask);
				neighboursX[1,x,z] = new swipeBox[rayHits.Length];
				
				boxList = new swipeBox[rayHits.Length];
				
				System.Array.Sort(rayHits,(hitOne,hitTwo) => hitOne.distance.CompareTo(hitTwo.distance));
				
				for(int i = 0; i < rayHits.Length; i++)
				{
					boxList[i] = rayHits[i].collider.gameObject.GetComponent<swipeBox>();
				}
				
				neighboursX[1,x,z]  = boxList;
			}
		}

		for(int x = 0; x <SizeZ ;x++)
		{
			for(int z = 0; z < SizeY; z++)
			{	
				rayHits = Physics.RaycastAll(RayPositionsY[0,x,z],RightVec,12.0f,mask);
				neighboursY[0,x,z] = new swipeBox[rayHits.Length];
				
				boxList = new swipeBox[rayHits.Length];
				
				System.Array.Sort(rayHits,(hitOne,hitTwo) => hitOne.distance.CompareTo(hitTwo.distance));
				
				for(int i = 0; i < rayHits.Length; i++)
				{
					boxList[i] = rayHits[i].collider.gameObject.GetComponent<swipeBox>();
				}
				
				neighboursY[0,x,z]  = boxList;
				
				
				
				rayHits = Physics.RaycastAll(RayPositionsY[1,x,z],-RightVec,12.0f,mask);
				neighboursY[1,x,z] = new swipeBox[rayHits.Length];
				
				boxList = new swipeBox[rayHits.Length];
				
				System.Array.Sort(rayHits,(hitOne,hitTwo) => hitOne.distance.CompareTo(hitTwo.distance));
				
				for(int i = 0; i < rayHits.Length; i++)
				{
					boxList[i] = rayHits[i].collider.gameObject.GetComponent<swipeBox>();
				}
				
				neighboursY[1,x,z]  = boxList;
			}
		}
	}
	
	void setMouseMovement()
	{
		Ray mousePositionRay	= Camera.main.ScreenPointToRay(Input.mousePosition);
				
		float rayLength;

		// When the pointer ray misses the plane, the previous projected point is kept.
		if(movePlane.Raycast(mousePositionRay,out rayLength))
		{
			curMousePosition	= mousePositionRay.GetPoint(rayLength);
		}

		// oldDirection skips Standing readings, so a pause is not a turn: Left, Standing, Left is
		// no change, while Left followed by Forrward is.
		if(currentDiredtion != Direction.Standing)
			oldDirection = currentDiredtion;

		setDirection(lastPos,curMousePosition);

		if(currentDiredtion != oldDirection && currentDiredtion != Direction.Standing)
		{
			directionChanged	= true;
		}
		else
			directionChanged	= false;

	}

	/// <summary>
	/// Puts the block on the grid across its new direction: moving along x it keeps z, along z it
	/// keeps x, along y (on a wall) both.
	/// </summary>
	private void manageDirectionChange()
	{
		UpdatePositionTab();

		if(currentDiredtion != Direction.Forrward && currentDiredtion != Direction.Back)
		{

			_myTransform.localPosition = new Vector3(_myTransform.localPosition.x,_myTransform.localPosition.y,fixedPosZ);
		}
		if(currentDiredtion != Direction.Left && currentDiredtion != Direction.Right)
		{
			_myTransform.localPosition = new Vector3(fixedPosX,_myTransform.localPosition.y,_myTransform.localPosition.z);
		}
	}

	/// <summary>
	/// Maps the move from oldPos to newPos onto the plate's two axes (Bottom x/z, Right x/y, Left
	/// y/z) and picks the axis that leads by a margin. A move of 0.05 or less reads as Standing,
	/// and a near-diagonal move leaves currentDiredtion as it was.
	/// </summary>
	void setDirection(Vector3 oldPos,Vector3 newPos)
	{

		float oldPosPB 	= 0;
		float newPosPB	= 0;
		float oldPosPM	= 0;
		float newPosPM	= 0;
		float dist		= 0;
		float axisDist	= 0;
		float finalDist	= 0;

		switch(thisPlane)
		{
			case Plate.Bottom:
				oldPosPB 	= oldPos.x;
				newPosPB	= newPos.x;
				oldPosPM	= oldPos.z;
				newPosPM	= newPos.z;
				break;
				
			case Plate.Right:
				oldPosPB 	= oldPos.x;
				newPosPB	= newPos.x;
				oldPosPM	= oldPos.y;
				newPosPM	= newPos.y;
				break;
			case Plate.Left:
				oldPosPB 	= oldPos.y;
				newPosPB	= newPos.y;
				oldPosPM	= oldPos.z;
				newPosPM	= newPos.z;
				break;
		}
		
		float moveDist	= 0;
		float DirDst	= 0.05f;
		float zOffset	= 0;

		
		axisDist			= Mathf.Abs(newPosPB-oldPosPB);
		dist				= Mathf.Abs(newPosPM - oldPosPM);
		finalDist			= axisDist-dist;

		moveDist				= Vector3.Distance(oldPos,newPos);

		if(moveDist > lastDist && lastDist != 0)
		{
			speedRising = true;
		}
		else
		{
			speedRising = false;
		}

		lastDist = moveDist;

		if(moveDist > 0.05)
		{

			switch(thisPlane)
			{
				case Plate.Bottom:
				{

					// On Bottom the lead must exceed 0.05: a move of (0.3, 0, 0.1) gives finalDist
					// 0.2 with x growing, so Left; a move of (0.2, 0, 0.18) gives 0.02 and keeps
					// the previous direction.
					if(finalDist > DirDst)
					{
						if(axisDist > dist)
						{
							if(newPosPB > oldPosPB)
							{
								currentDiredtion = Direction.Left;
							}
							else
							{
								currentDiredtion = Direction.Right;
							}
						}
							
	
					}
					else if(finalDist < -DirDst)
					{
						if(axisDist < dist)
						{
							if(newPosPM > oldPosPM)
							{

								currentDiredtion = Direction.Forrward;
							}
							else
							{
								currentDiredtion = Direction.Back;
							}
						}
						
					}
					break;
				}
				case Plate.Right:
				{

					// Horizontal needs a lead of 0.1. Vertical needs finalDist below
					// -0.05-zOffset: -0.1 after Left or Right, 0.05 after Up or Down (so any
					// vertical lead then wins, since axisDist < dist is also required), and -0.05
					// otherwise.
					if(lastDirection == Direction.Right || lastDirection == Direction.Left)
						zOffset = DirDst;
					else if(lastDirection == Direction.Down || lastDirection == Direction.Up)
						zOffset = -DirDst*2;

					if(finalDist > DirDst+DirDst)
					{
						if(axisDist > dist)
						{
							if(newPosPB > oldPosPB)
							{
								currentDiredtion = Direction.Left;
							}
							else
							{
								currentDiredtion = Direction.Right;
							}
						}
						
						
					}
					else if(finalDist < -DirDst-zOffset)
					{
						if(axisDist < dist)
						{
							if(newPosPM > oldPosPM)
							{
								
								currentDiredtion = Direction.Up;
							}
							else
							{
								currentDiredtion = Direction.Down;
							}
						}
						
					}
					break;
				}
				case Plate.Left:
				{
					if(lastDirection == Direction.Down || lastDirection == Direction.Up)
						zOffset = DirDst/2;
					else if(lastDirection == Direction.Forrward || lastDirection == Direction.Back)
						zOffset =-DirDst;

					// Both axes need a lead of 0.1 here; PB is world y (Up/Down) and PM is world z
					// (Forrward/Back).
					if(finalDist > DirDst+DirDst)
					{
						if(axisDist > dist)
						{
							if(newPosPB > oldPosPB)
							{
								currentDiredtion = Direction.Up;
							}
							else
							{
								currentDiredtion = Direction.Down;
							}
						}
						
						
					}
					else if(finalDist < -DirDst-DirDst)
					{
						if(axisDist < dist)
						{
							if(newPosPM > oldPosPM)
							{
								
								currentDiredtion = Direction.Forrward;
							}
							else
							{
								currentDiredtion = Direction.Back;
							}
						}
						
					}
					break;
				}
			}
		}
		else	
		{
			currentDiredtion = Direction.Standing;
		}
	}
	
	void move(Direction direction)
	{

		lastDirection = direction;

		// Each case pairs a world move axis with the ray set cast the same way. On the Right plate
		// ForrwardVec is -up, so Up uses neighboursX side 1, whose rays run along -ForrwardVec,
		// which is up. Up, Down, Forrward and Back do nothing on plates outside their checks, yet
		// lastDirection is still updated.
		switch(direction)
		{
		
			case Direction.Left:
				moveBlock(0,neighboursY,Vector3.right);
				break;
			case Direction.Right:
				moveBlock(1,neighboursY,Vector3.left);
				break;
			case Direction.Up:

				if(thisPlane == Plate.Right)
				{
					moveBlock(1,neighboursX,Vector3.up);
				}

				if(thisPlane == Plate.Left)
				{
					moveBlock(0,neighboursY,Vector3.up);
				}

				break;
			case Direction.Down:

				if(thisPlane == Plate.Right)
				{
					moveBlock(0,neighboursX,Vector3.down);
				}
				else if(thisPlane == Plate.Left)
				{
					moveBlock(1,neighboursY,Vector3.down);
				}
				break;
			case Direction.Forrward:
				if(thisPlane == Plate.Bottom)
				{
					moveBlock(0,neighboursX,Vector3.forward);
				}
				else if(thisPlane == Plate.Left)
				{
					moveBlock(0,neighboursX,Vector3.forward);
				}

				break;
			case Direction.Back:
				if(thisPlane == Plate.Bottom)
				{
					moveBlock(1,neighboursX,Vector3.back);
				}
				else if(thisPlane == Plate.Left)
				{
					moveBlock(1,neighboursX,Vector3.back);
				}
				break;
			
		}
	}
	
	
	/// <summary>
	/// Blocks on the ray get the same offset as this block only if they lie ahead of it along
	/// moveVec.
	/// </summary>
	void moveBlock(int dir,swipeBox[,,][] nexts,Vector3 moveVec)
	{
		Vector3 offset;

		

		bool toMove = true;

		// This local shadows the field: it holds this block's position before the step, the
		// reference for what counts as ahead.
		Vector3 lastPos = _myTransform.position;

		offset = setOffset(dir, moveVec);

		


		// A locked block in the way, or one the push would take past its edge of the board, holds
		// the whole row.
		for(int x = 0; x < nexts.GetLength(1);x++)
		{
			for(int y = 0; y < nexts.GetLength(2);y++)
			{
				foreach(swipeBox next in nexts[dir,x,y])
				{
					if(next != null && (next.locked || next.pastEdge(next.transform.position + offset,moveVec)))
						toMove = false;
				}
			}
		}

		if(toMove)
		{
			for(int x = 0; x < nexts.GetLength(1);x++)
			{
				for(int y = 0; y < nexts.GetLength(2);y++)
				{
					for(int i = 0; i < nexts[dir,x,y].Length ; i++)
					{
						// Compares positions along moveVec. Moving right from x=-5, a block at
						// x=-3 (-3 ≥ -5) moves and one at x=-7 does not; pushed blocks get
						// snap=false for snapPushed.
						if(nexts[dir,x,y][i] != null && Vector3.Dot(lastPos,moveVec) <= Vector3.Dot(nexts[dir,x,y][i].transform.position,moveVec))
						{
							nexts[dir,x,y][i].transform.position += offset;
							nexts[dir,x,y][i].snap = false;
						}
					}
				}
			}
			_myTransform.position +=  offset;
		}
	}

	/// <summary>
	/// Returns the step along direction, a unit world axis that may be negative, as the gap on that
	/// axis times Time.deltaTime. Both points are scaled by direction, so on a negative axis the
	/// signs flip and the result still points from the block toward its target.
	/// </summary>
	Vector3 setOffset(int dir,Vector3 direction)
	{
		Vector3 offsetVector = Vector3.zero;
		
		float offset = 0f;
		float clampOffset = 0f;

		int clampSide;

		bool	clamped = false;

		if(dir == 1)
		{
			clampSide = -1;
		}
		else
		{
			clampSide = -1;
		}
		
		Vector3 Clamp1V;
		
		Vector3 currentPosScale 	= Vector3.Scale(curMousePosition,direction);

		Vector3 myPosScale			= Vector3.Scale(_myTransform.position,direction);

		if(dir == 1)
		{	
			Clamp1V					= Vector3.Scale(ClampMin,direction);
		}
		else
		{
			Clamp1V					= Vector3.Scale(ClampMax,direction);
		}

		if(direction.x == 0 && direction.y == 0)
		{
			// Inside the clamps the block closes part of its gap to the pointer each frame: block
			// z=3, pointer z=7 and deltaTime 0.02 give a step of +0.08, and the step shrinks as
			// the gap does.
			if(curMousePosition.z > ClampMin.z && curMousePosition.z < ClampMax.z)
			{
				clamped = true;

				print("z , " + myPosScale.z + " , " + currentPosScale.z);

				clampOffset			= myPosScale.z - currentPosScale.z;
				
				offset 				= -clampOffset;
			}
			else
			{
				clamped				= false;

				// Outside the clamps the gap is measured to ClampMax (side 0) or ClampMin (side 1)
				// instead and taken along direction; because both points are scaled, this is the
				// plain distance along the axis.
				offset				= Vector3.Distance(Clamp1V,myPosScale);
			}
		}
		else if(direction.y == 0 && direction.z == 0)
		{
			if(curMousePosition.x > ClampMin.x && curMousePosition.x < ClampMax.x)
			{
				clamped = true;

				print(" x, " + myPosScale.x + " , " + currentPosScale.x);

				clampOffset			= myPosScale.x - currentPosScale.x;
				
				offset 				= -clampOffset;
			}
			else
			{
				clamped				= false;

				offset				= Vector3.Distance(Clamp1V,myPosScale);
			}
		}
		else if(direction.x == 0 && direction.z == 0)
		{
			// The test is reversed because on the Right plate ClampMin.y lies above ClampMax.y, so
			// between means below ClampMin and above ClampMax.
			if(curMousePosition.y < ClampMin.y && curMousePosition.y > ClampMax.y)
			{
				clamped = true;

				print(" y, " + myPosScale.y + " , " + currentPosScale.y + " , " + dir);

				clampOffset			= myPosScale.y - currentPosScale.y;
				
				offset 				= -clampOffset;
			}
			else
			{
				clamped				= false;

				offset				= Vector3.Distance(Clamp1V,myPosScale);
			}
		}

		print(curMousePosition);

		offsetVector = direction * (offset) * Time.deltaTime;

		return offsetVector;

	}

	/// <summary>
	/// Measures the block's own displacement between the press and the last drag frame, not the
	/// pointer's. Returns true only for 0.15 to 1 world units within 0.05 to 0.3 seconds, e.g. 0.5
	/// units in 0.2 s, all bounds exclusive; zero displacement also clears PublicStatics.drag.
	/// </summary>
	bool wasDragedShort()
	{
		bool wasDraged = false;

		float dist = Vector3.Distance(mouseDragStart,mouseDragFinish);

		if(dist == 0)
		{
			PublicStatics.drag = false;

		}
		else if(dist > 0.15f && dist < 1f && (dragStopTime-dragStartTime) < 0.3f && (dragStopTime-dragStartTime) > 0.05f)
		{
			wasDraged = true;
		}

		return wasDraged;
	}
	
	void moveBlockOne()
	{
	}
	
	void clearNeighbours()
	{
		// Empties every slot but keeps the arrays, so their shape stays as Awake made it.
		for(int i = 0; i < 2; i++)
		{
			for(int x = 0; x < neighboursX.GetLength(1);x++)
			{
				for(int y = 0; y < neighboursX.GetLength(2);y++)
				{
					neighboursX[i,x,y] = null;
				}
			}
		}


		for(int i = 0; i < 2; i++)
		{
			for(int x = 0; x < neighboursY.GetLength(1);x++)
			{
				for(int y = 0; y < neighboursY.GetLength(2);y++)
				{
					neighboursY[i,x,y] = null;
				}
			}
		}

	}

	/// <summary>
	/// The drag honours all three locks: the block's own, the permanent one and a lift ride.
	/// </summary>
	bool locked
	{
		get { return unMovable || CantMoveNeverAndEver || isLerping; }
	}

	/// <summary>
	/// Whether a position lies past this block's clamps on the side moveVec points to.
	/// </summary>
	bool pastEdge(Vector3 position,Vector3 moveVec)
	{
		// Past means beyond both clamps along moveVec. On Bottom with x clamps -11 and -1, a block
		// moving right (+x) is past above x=-1; moving left the dots are -x, so it is past below
		// x=-11.
		float along = Vector3.Dot(position,moveVec);

		return along > Vector3.Dot(ClampMin,moveVec) && along > Vector3.Dot(ClampMax,moveVec);
	}

	/// <summary>
	/// Blocks pushed during the drag snap at once, on release and at each turn.
	/// </summary>
	void snapPushed(swipeBox[,,][] nexts)
	{
		foreach(swipeBox[] row in nexts)
		{
			if(row == null)
				continue;

			foreach(swipeBox next in row)
			{
				// SnapToPosition sets snap back to true, so a block found on several rays is
				// snapped only once.
				if(next != null && !next.snap)
					next.SnapToPosition();
			}
		}
	}

	/// <summary>
	/// Re-reads the block after its lock changed or it was removed: a drag in progress stops if the
	/// block is now locked, and the grid cell and ray origins follow where it stands.
	/// </summary>
	public void refresh()
	{
		if(locked)
			isMoving = false;

		UpdatePositionTab();

		SetRayPositions();
	}

	/// <summary>
	/// Takes a destroyed block off the board (its object goes inactive, so rays, searches for
	/// active fields and the grid no longer see it) and refreshes every block left.
	/// </summary>
	public void UpdateAll(swipeBox destroyed)
	{
		destroyed.gameObject.SetActive(false);

		foreach(swipeBox box in FindObjectsOfType<swipeBox>())
			box.refresh();
	}

	/// <summary>
	/// Distance from a point to the nearest ray origin on the block's faces.
	/// </summary>
	public float getDistToClosestRay(Vector3 position)
	{
		float closest = Mathf.Infinity;

		// Checks both sides of both ray sets; for a 1×1×1 block every origin is the centre, so
		// this is the distance to the centre.
		foreach(Vector3 origin in RayPositionsX)
			closest = Mathf.Min(closest,Vector3.Distance(origin,position));

		foreach(Vector3 origin in RayPositionsY)
			closest = Mathf.Min(closest,Vector3.Distance(origin,position));

		return closest;
	}

	/// <summary>
	/// Editor aid: a radius-2 sphere at the last projected pointer point, and four unit lines along
	/// +y, +x, +z and -x from the fixed point (-6, 6, 6).
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.gray;

		Gizmos.DrawSphere(curMousePosition,2);

		Gizmos.color = Color.red;
		Gizmos.DrawLine(new Vector3(-6,6,6),new Vector3(-6,6,6)+Vector3.up);

		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(new Vector3(-6,6,6),new Vector3(-6,6,6)+Vector3.right);

		Gizmos.color = Color.blue;
		Gizmos.DrawLine(new Vector3(-6,6,6),new Vector3(-6,6,6)+Vector3.forward);

		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(new Vector3(-6,6,6),new Vector3(-6,6,6)+Vector3.left);
	}
}
