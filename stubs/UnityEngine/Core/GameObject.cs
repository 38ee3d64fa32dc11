// Engine stand-in (not Unity): GameObject, a named, tagged, activatable holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_Template;      // prefab / resource placeholder: kept out of the scene
		internal bool m_DontDestroy;
		internal bool m_Dying;
		string m_Tag = "Untagged";
		int m_Layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform)
		{
			m_Name = name;
			Engine.s_GameObjects.Add(this);
			if (withTransform) Engine.Attach(this, new Transform());
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted and null becomes "Untagged", whereas Unity throws when the tag is
		/// not defined in its tag list.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		/// <summary>
		/// Any int is stored, whereas Unity accepts only layers 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return ActiveChain(false); } }
		// Active up the parent chain; a prefab (template) counts as active for lookups on itself, as in Unity.
		internal bool ActiveChain(bool asPrefab)
		{
			if (m_Destroyed) return false;
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.m_ActiveSelf) return false;
				if (t.m_Parent == null) return asPrefab || !t.m_GameObject.m_Template;
			}
			return m_ActiveSelf;
		}
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

		public T GetComponent<T>() { foreach (Component c in m_Components) if (c is T) return (T)(object)c; return default(T); }
		public Component GetComponent(Type type) { foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { List<T> r = new List<T>(); foreach (Component c in m_Components) if (c is T) r.Add((T)(object)c); return r.ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { T[] a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> r = new List<T>();
			CollectChildren(this, includeInactive, r);
			return r.ToArray();
		}
		static void CollectChildren<T>(GameObject go, bool includeInactive, List<T> r)
		{
			if (!includeInactive && !go.ActiveChain(true)) return;
			foreach (Component c in go.m_Components) if (c is T) r.Add((T)(object)c);
			foreach (Transform ch in go.m_Transform.m_Children) CollectChildren(ch.m_GameObject, includeInactive, r);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.ActiveChain(true)) continue;
				foreach (Component c in t.m_GameObject.m_Components) if (c is T) return (T)(object)c;
			}
			return default(T);
		}
		public T[] GetComponentsInParent<T>()
		{
			List<T> r = new List<T>();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				if (t.m_GameObject.ActiveChain(true)) foreach (Component c in t.m_GameObject.m_Components) if (c is T) r.Add((T)(object)c);
			return r.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool got = activeInHierarchy && Engine.Send(this, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool got = false;
			foreach (Transform t in GetComponentsInChildren<Transform>(false)) got |= Engine.Send(t.m_GameObject, methodName, parameter);
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			if (rooted) name = name.Substring(1);
			int slash = name.IndexOf('/');
			string first = slash < 0 ? name : name.Substring(0, slash);
			foreach (GameObject g in Engine.s_GameObjects.ToArray())
			{
				if (g.m_Destroyed || g.m_Name != first || !g.activeInHierarchy) continue;
				if (rooted && g.m_Transform.m_Parent != null) continue;
				if (slash < 0) return g;
				Transform t = g.m_Transform.Find(name.Substring(slash + 1));
				if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.s_GameObjects.ToArray()) if (!g.m_Destroyed && g.m_Tag == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject g in Engine.s_GameObjects.ToArray()) if (!g.m_Destroyed && g.m_Tag == tag && g.activeInHierarchy) r.Add(g);
			return r.ToArray();
		}
	}
}
