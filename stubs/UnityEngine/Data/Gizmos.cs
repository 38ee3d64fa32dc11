// Engine stand-in (not Unity): Gizmos, editor drawing: the color is kept, the draws do nothing.
namespace UnityEngine
{
	public static class Gizmos
	{
		static Color s_Color = new Color(1f, 1f, 1f, 1f);
		public static Color color { get { return s_Color; } set { s_Color = value; } }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
