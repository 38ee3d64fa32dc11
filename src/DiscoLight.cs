using UnityEngine;

/// <summary>
/// One of the disco show lights (DiscoControler.DiscoLights). HUDNoteControler switches them on
/// while the notes run.
/// </summary>
[RequireComponent(typeof(Light))]
public class DiscoLight : MonoBehaviour
{
	private Light _light;

	void Awake()
	{
		_light = GetComponent<Light>();
	}

	public bool EnableLight
	{
		set { _light.enabled = value; }
	}
}
