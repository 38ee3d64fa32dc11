using UnityEngine;

/// <summary>
/// One of the disco show lights (DiscoControler.DiscoLights). HUDNoteControler switches them on
/// while the notes run; a light that is on sweeps round its vertical axis.
/// </summary>
[RequireComponent(typeof(Light))]
public class DiscoLight : MonoBehaviour
{
	/// <summary>
	/// Degrees per second of the sweep.
	/// </summary>
	[SerializeField]
	private float _rotationSpeed = 90f;

	private Light _light;

	void Awake()
	{
		_light = GetComponent<Light>();
	}

	void Update()
	{
		if (_light.enabled)
		{
			transform.Rotate(Vector3.up, _rotationSpeed * Time.deltaTime, Space.World);
		}
	}

	public bool EnableLight
	{
		set { _light.enabled = value; }
	}
}
