using UnityEngine;

public class LookTarget : MonoBehaviour
{
	public float smooth = 1.5f;
	private float startTime;
	[SerializeField]
	private bool lookPosition = true;

	private Transform player;
    [SerializeField]
    private int WitchNo;

	void Awake()
	{
		startTime = Time.time;
		// Needs an object tagged "Player" when this wakes, or the lookup throws.
		player = GameObject.FindGameObjectWithTag("Player").transform;
        GetComponent<Animator>().SetInteger("WitchNo", WitchNo); 
	}
	void Update(){

		if ( lookPosition == true) { // allows us to turn off the method in the inspector				
			SmoothLookAt(); // allows us to activate the smoothLookAt function		
		}
		
		
	}
	
	void SmoothLookAt(){
		
		// Ignores height differences, so the figure turns only around Y. If the player stands
		// exactly above, the direction is zero.
		Vector3 dir = new Vector3(player.position.x, transform.position.y, player.position.z) - transform.position;
		Quaternion rotation = Quaternion.LookRotation(dir, Vector3.up);
		// Lerp by smooth*deltaTime eases toward the target. For example, 1.5 × 0.016 ≈ 2.4% of the
		// remaining angle per frame.
		transform.rotation = Quaternion.Lerp(transform.rotation, rotation, smooth * Time.deltaTime);
		
	}
	
	
}
