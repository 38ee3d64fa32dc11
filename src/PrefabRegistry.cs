using UnityEngine;
using Apex.WorldGeometry;

/// <summary>
/// The prefabs that scripts load with Resources.Load and whose components they use, built in their
/// plainest form and registered with the engine stand-in's host. The host calls Register after each
/// reset, before the first scene.
/// </summary>
public static class PrefabRegistry
{
	public static void Register()
	{
		Host.RegisterPrefab("Prefabs/FallingRock", FallingRock());
		foreach (string letter in new[] { "I", "V", "X", "L" })
			Host.RegisterPrefab("Prefabs/" + letter, RomanLetter(letter));
		Host.RegisterPrefab("Prefabs/BlockBlock", BlockBlock());
		Host.RegisterPrefab("Prefabs/DiscoHUDStepNote", DiscoHUDStepNote());
	}

	/// <summary>
	/// A letter of the level number in Roman numerals on the success panel (ConvertLatinToRoman).
	/// </summary>
	static GameObject RomanLetter(string letter)
	{
		GameObject image = new GameObject(letter);
		image.AddComponent<RectTransform>();
		image.AddComponent<UnityEngine.UI.Image>();
		return image;
	}

	/// <summary>
	/// The earthquake's rock (EartquakeOnCube): a trigger that tiles meet as it falls onto them.
	/// Built inactive, so its scripts wake only in the copies.
	/// </summary>
	static GameObject FallingRock()
	{
		GameObject rock = new GameObject("FallingRock");
		rock.SetActive(false);
		rock.AddComponent<SphereCollider>().isTrigger = true;
		Rigidbody body = rock.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.isKinematic = true;
		rock.AddComponent<EarthquakeFallinRock>();
		return rock;
	}

	/// <summary>
	/// Held over the cell at the top of a ladder while a character climbs up to it
	/// (PortalActionLadderComponent), so that no other unit walks onto that cell: an obstacle for every
	/// unit, on a trigger box from the cell's ground up, which is no ground itself.
	/// </summary>
	static GameObject BlockBlock()
	{
		GameObject block = new GameObject("BlockBlock");
		block.SetActive(false);
		BoxCollider box = block.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(1f, 2f, 1f);
		block.AddComponent<DynamicObstacle>();
		return block;
	}

	/// <summary>
	/// A line of the disco notes (HUDNoteControler): SliderIn fills and SliderOut, with its handle,
	/// empties over the 1100 units of a line.
	/// </summary>
	static GameObject DiscoHUDStepNote()
	{
		GameObject note = new GameObject("DiscoHUDStepNote");
		note.AddComponent<RectTransform>();
		NoteSlider(note, "SliderIn", 0f);
		GameObject handle = new GameObject("Handle Slide Area");
		handle.transform.SetParent(NoteSlider(note, "SliderOut", 1100f).transform, false);
		return note;
	}

	static UnityEngine.UI.Slider NoteSlider(GameObject note, string name, float value)
	{
		UnityEngine.UI.Slider slider = new GameObject(name).AddComponent<UnityEngine.UI.Slider>();
		slider.transform.SetParent(note.transform, false);
		Host.SetField(slider, "m_MaxValue", 1100f);
		slider.value = value;
		return slider;
	}
}
