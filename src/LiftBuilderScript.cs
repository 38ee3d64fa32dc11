/*
 * Sizes a lift's scaled lifter for a given height and enables only the colliders that fall within
 * it. Awake records the lifter's starting scale, which BuildLift uses as the base for every
 * height.
 */
using UnityEngine;

public class LiftBuilderScript : MonoBehaviour
{
    [SerializeField, Tooltip("Skalowany obiekt, u nas harmonijka")]
    private Transform _lifter;
    [SerializeField, Tooltip("Podstawa windy, miejsce do ktorego winda jedzie")]
    private Transform _ground;
    [SerializeField]
    private Transform[] _colliders;
    [SerializeField]
    private float _heightOffset;
    [SerializeField]
    private float _thickOffset;

    private float _basicX;
    private float _basicZ;
    private float _scaleFactorY;

    public void Awake()
    {
        _basicX = _lifter.localScale.x;
        _basicZ = _lifter.localScale.z;
        _scaleFactorY = _lifter.localScale.y;
    }

    public void BuildLift(float height)
    {
        // Each unit of height adds one starting y-scale and thins x and z by _thickOffset; height
        // 2 gives y = _heightOffset + 2 × starting y.
        _lifter.localScale = new Vector3(_basicX - height * _thickOffset, _heightOffset + height * _scaleFactorY, _basicZ - height * _thickOffset);
    }

	public void BuildColliders(float height)
	{
		foreach (Transform collider in _colliders)
        {
            if (collider.localPosition.y < height + 1)
            {
				collider.gameObject.SetActive(true);
			}
			else
			{
                collider.gameObject.SetActive(false);
			}
			
		}
        // A height that rounds to zero also hides the first collider.
        if (Mathf.Round(height) == 0)
		{
			_colliders[0].gameObject.SetActive(false);
		}
	}

    public Transform Ground
    {
        get
        {
            return _ground;
        }
    }
}
