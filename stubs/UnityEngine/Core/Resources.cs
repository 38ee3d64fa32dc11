// Engine stand-in (not Unity): Resources.Load, a prefab the host registered or a blank placeholder named after the path.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

		/// The prefab registered under path, else (the same each time) a blank Material under "Materials/" or an empty GameObject kept out of the scene.
		public static Object Load(string path)
		{
			GameObject prefab;
			if (s_Prefabs.TryGetValue(path, out prefab) && prefab) return prefab;
			Object o;
			if (s_Placeholders.TryGetValue(path, out o) && o) return o;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (path.StartsWith("Materials/"))
			{
				o = new Material(name);
			}
			else
			{
				GameObject go = new GameObject(name);
				go.m_Template = true;
				o = go;
			}
			s_Placeholders[path] = o;
			return o;
		}

		internal static void Reset() { s_Prefabs.Clear(); s_Placeholders.Clear(); }
	}
}
