using UnityEngine;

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
}
