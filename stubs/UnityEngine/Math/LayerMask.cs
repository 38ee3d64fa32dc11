// Engine stand-in (not Unity): LayerMask, a bit mask of layers, and the one table of layer names.
namespace UnityEngine
{
	public struct LayerMask
	{
		// The layer names the scripts ask for. ClickDetector picks on layers 8, 9, 16, 20 and 24
		// and asks for "Units" among them; 9, 16, 20 and 24 are blocks, exit door, puzzle entrance
		// and placement, so the units are on 8.
		static readonly string[] s_Names = { null, null, null, null, null, null, null, null, "Units" };

		int m_Mask;
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		// "" for a layer without a name, as Unity.
		public static string LayerToName(int layer) { return layer >= 0 && layer < s_Names.Length && s_Names[layer] != null ? s_Names[layer] : ""; }
		// -1 for an unknown name, as Unity.
		public static int NameToLayer(string layerName) { return layerName == null ? -1 : System.Array.IndexOf(s_Names, layerName); }
	}
}
