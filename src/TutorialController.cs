using UnityEngine;
using System.Collections;

/// <summary>
/// The tutorial of the first level (01_3x3), on the hand animation tagged "Tutorial". Once the
/// cut-scene matte closes (Play) it shows the hint to tap and walk, then the hint to drag the
/// tutorial block, each until the player has done it, and saves "Tutorial4Done". TutorialSprites
/// asks it for the hand animation of a hint while showing it.
/// </summary>
[RequireComponent(typeof(Animator))]
public class TutorialController : MonoBehaviour
{
	[SerializeField]
	private TutorialSprites _sprites;

	/// <summary>
	/// How far the player, then the block, must move for the step to count as done.
	/// </summary>
	[SerializeField]
	private float _stepDoneDistance = 1f;

	private Animator _animator;
	private bool _isPlaying;

	void Awake()
	{
		_animator = GetComponent<Animator>();
	}

	/// <summary>
	/// Set each time the matte closes; only the first starts the tutorial, and only while it has not
	/// been done.
	/// </summary>
	public bool Play
	{
		set
		{
			if (value && !_isPlaying && !PlayerPrefs.HasKey("Tutorial4Done"))
			{
				_isPlaying = true;
				StartCoroutine(PlayTutorial());
			}
		}
	}

	/// <summary>
	/// Plays hand animation n: 1 drags the block, 2 taps a field.
	/// </summary>
	public void PlayTutorialAnimation(int n)
	{
		_animator.SetInteger("Animation", n);
	}

	IEnumerator PlayTutorial()
	{
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		Vector3 startPosition = player.position;
		_sprites.showTap_to_move();
		while (Vector3.Distance(player.position, startPosition) < _stepDoneDistance)
		{
			yield return null;
		}
		_sprites.HideCurrentInfo();

		// The block becomes movable when its hint shows, so it cannot move before.
		Transform block = GameObject.Find("klocekXZ -chapter1-tut1").transform;
		startPosition = block.position;
		_sprites.showTry_to_move();
		while (Vector3.Distance(block.position, startPosition) < _stepDoneDistance)
		{
			yield return null;
		}
		_sprites.HideCurrentInfo();

		PlayerPrefs.SetInt("Tutorial4Done", 1);
	}
}
