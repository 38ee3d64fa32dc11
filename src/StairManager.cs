/*
 * Each frame, casts five rays against the masked layer to decide whether this stair piece can be
 * climbed. ray2 and centerRay must hit a non-player collider, and downRay, ray and upRay must hit
 * nothing or only a PlayerColider. While the stair is climbable and its swipeBox is snapped, it
 * creates one Apex connector portal between the bottom and top sensor colliders. Otherwise it
 * destroys the portal and its action component, so a portal can be made again later.
 */
using UnityEngine;

using Apex.WorldGeometry;

public class StairManager : MonoBehaviour
{
	private Ray ray;
	private Ray centerRay;
	private Ray ray2;
	private Ray downRay;
	private Ray upRay;
	public RaycastHit hit;
	public RaycastHit hit2;
	public RaycastHit hit3;
	public RaycastHit hit4;
    public RaycastHit hit5;
	public Transform czujkaTop;
	public Transform czujkaBottom;
	/// <summary>
	/// Found by name in Awake together with the two sensors. If any of these children is missing,
	/// Update throws on its first frame.
	/// </summary>
	private Transform lastStair;
	/// <summary>
	/// Stops a new portal from being created each frame while one already exists.
	/// </summary>
	private bool portalOpen;
	private bool openPortalAction;
	private bool closePortalAction;
    public float dist = 2.0f;
    public bool canClimbStairs;

	private PortalActionStairsComponent action;
	private GridPortalComponent portal;
	private swipeBox thisSB;
	private int mask = 512; //512 = 100000000 -> dziewiata warstwa

	public swipeBox SBxUp;
	public swipeBox SBxDown;

	// Use this for initialization
	void Awake ()
	{
        canClimbStairs = false;
		czujkaBottom = this.transform.Find("czujkaBottom");
		czujkaTop = this.transform.Find("czujkaTop");
		lastStair = this.transform.Find("lastStair");
		portalOpen = false;
		openPortalAction = false;
		closePortalAction = false;
		thisSB = this.gameObject.GetComponent<swipeBox>();
	}
	
   	// Update is called once per frame
	void Update ()
	{

		// Starts one unit against this stair's right direction and points along transform.up.
		ray = new Ray(lastStair.position - lastStair.gameObject.transform.right, transform.up);
		ray2 = new Ray(transform.position - transform.right - transform.up, -(transform.right));
		centerRay = new Ray(lastStair.position, lastStair.gameObject.transform.right);
		// Starts 2.5 units back along each sensor's right axis and points up that sensor's up
		// axis. upRay below uses a range of 1, while the other rays use 2.
		downRay = new Ray(czujkaBottom.position - czujkaBottom.gameObject.transform.right * 2.5f, czujkaBottom.gameObject.transform.up);
		upRay = new Ray(czujkaTop.position - czujkaTop.gameObject.transform.right * 2.5f, czujkaTop.gameObject.transform.up);
		
		//Debug
		Debug.DrawRay(ray.origin, ray.direction * 2.0f, Color.red);
		Debug.DrawRay(ray2.origin, ray2.direction * 2.0f, Color.yellow);
		Debug.DrawRay(centerRay.origin, centerRay.direction * 2.0f, Color.blue);
		Debug.DrawRay(downRay.origin, downRay.direction * 2.0f, Color.green);
		Debug.DrawRay(upRay.origin, upRay.direction, Color.cyan);

		// While dragging, no rays are tested and canClimbStairs keeps its last value.
		if (!PublicStatics.drag)
        {
			if(Physics.Raycast(ray2, out hit2, 2.0f, mask) && hit2.collider.gameObject.tag != "PlayerColider")
			{
				if(Physics.Raycast(centerRay, out hit3, 2.0f, mask) && hit3.collider.gameObject.tag != "PlayerColider")
				{
					// When the first cast hits, it is repeated so hit4 holds the hit whose tag is
					// checked. The same pattern is used for ray and upRay.
					if(!Physics.Raycast(downRay, out hit4, 2.0f, mask) || (Physics.Raycast(downRay, out hit4, 2.0f, mask) && hit4.collider.gameObject.tag == "PlayerColider"))
					{
						if(!Physics.Raycast(ray, out hit, 2.0f, mask) || (Physics.Raycast(ray, out hit, 2.0f, mask) && hit.collider.gameObject.tag == "PlayerColider"))
						{
                            if (!Physics.Raycast(upRay, out hit5, 1, mask) || (Physics.Raycast(upRay, out hit5, 1, mask) && hit5.collider.gameObject.tag == "PlayerColider"))
							{
								// These are the swipeBox components on what centerRay and ray2
								// hit, or null if those objects have none.
								SBxUp = hit3.transform.GetComponent<swipeBox>();
								SBxDown = hit2.transform.GetComponent<swipeBox>();
								canClimbStairs = true;
							}
							else
							{
								canClimbStairs = false;
							}
						}
						else
						{
							canClimbStairs = false;
						}
					}
					else
					{
						canClimbStairs = false;
					}
				}
				else
				{
					canClimbStairs = false;
				}
			}
			else
			{
				canClimbStairs = false;
			}
		}

		if(canClimbStairs && thisSB.snap && !portalOpen){
			portal = GridPortalComponent.Create<PortalActionStairsComponent>(this.gameObject, PortalType.Connector, czujkaBottom.GetComponent<Collider>().bounds, czujkaTop.GetComponent<Collider>().bounds, "stairsPortal", out action);
					portalOpen = true;
		}

		// This also runs every frame while the stair cannot be climbed, even when no portal
		// exists.
		if(!canClimbStairs || !thisSB.snap)
		{
			Destroy(portal);
            Destroy(gameObject.GetComponent<PortalActionStairsComponent>());
			portalOpen = false;
		}
	}
}
