// Engine stand-in (not Unity): UnityEngine.EventSystems UIBehaviour, BaseRaycaster and EventSystem (the pointer is over UI only when the host says so).
using System.Linq;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }

	public abstract class BaseRaycaster : UIBehaviour
	{
		public virtual int sortOrderPriority { get { return int.MinValue; } }
	}

	public class EventSystem : UIBehaviour
	{
		internal static bool s_PointerOverUI; // set by Host.SetPointerOverUI

		// The first live EventSystem, null when there is none (as in Unity).
		public static EventSystem current { get { return Engine.Live<EventSystem>().FirstOrDefault(); } }

		public bool IsPointerOverGameObject() { return s_PointerOverUI; }
	}
}
