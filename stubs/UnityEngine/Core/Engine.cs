// Engine stand-in (not Unity): the engine itself: object lists, messages by name, the frame loop, coroutines, destroy, instantiate, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> s_GameObjects = new List<GameObject>();
		internal static List<Component> s_Components = new List<Component>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static bool s_Loading;       // inside the scene builder: Awake/OnEnable wait until it returns
		internal static bool s_AtEndOfFrame;
		static List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
		static Collider s_MouseTarget;

		// scenes
		internal static List<string> s_BuildList = new List<string>();
		internal static Action<string> s_SceneBuilder;
		internal static int s_LoadedLevel;
		internal static string s_LoadedLevelName = "";
		static string s_PendingScene;
		static int s_PendingLevel;
		internal static List<AsyncOperation> s_AsyncOps = new List<AsyncOperation>();

		// ---------------------------------------------------------------- lookups for the other parts
		/// Every live component of type T whose gameObject is activeInHierarchy, in creation order.
		internal static IEnumerable<T> Live<T>() where T : Component
		{
			foreach (Component c in s_Components.ToArray())
			{
				T t = c as T;
				if (t != null && !c.m_Destroyed && c.m_GameObject.activeInHierarchy) yield return t;
			}
		}

		/// Calls the method by name on every MonoBehaviour of go (enabled or not); exceptions are logged. True if one had it.
		internal static bool Send(GameObject go, string method, object arg)
		{
			bool any = false;
			if ((object)go == null || go.m_Destroyed) return false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				any |= Call(mb, method, arg);
			}
			return any;
		}

		// ---------------------------------------------------------------- messages by name
		sealed class Msg { internal MethodInfo m_Method; internal Type m_Param; }
		static Dictionary<(Type, string), Msg[]> s_Methods = new Dictionary<(Type, string), Msg[]>();

		static Msg FindMethod(Type type, string name, bool wantArg)
		{
			(Type, string) key = (type, name);
			Msg[] arr;
			if (!s_Methods.TryGetValue(key, out arr))
			{
				List<Msg> list = new List<Msg>();
				for (Type k = type; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
					foreach (MethodInfo m in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if (m.Name != name || m.IsGenericMethodDefinition) continue;
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length <= 1) list.Add(new Msg { m_Method = m, m_Param = ps.Length == 1 ? ps[0].ParameterType : null });
					}
				arr = list.ToArray();
				s_Methods[key] = arr;
			}
			if (arr.Length == 0) return null;
			foreach (Msg m in arr) if ((m.m_Param != null) == wantArg) return m;
			return arr[0];
		}

		internal static bool HasMethod(MonoBehaviour mb, string name) { return FindMethod(mb.GetType(), name, false) != null; }

		internal static object Invoke(MonoBehaviour mb, string name, object arg)
		{
			bool found;
			return Invoke(mb, name, arg, out found);
		}

		internal static object Invoke(MonoBehaviour mb, string name, object arg, out bool found)
		{
			Msg m = FindMethod(mb.GetType(), name, arg != null);
			found = m != null;
			if (m == null) return null;
			try
			{
				object[] args = m.m_Param == null ? null : new object[] { ConvertArg(arg, m.m_Param) };
				return m.m_Method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, CultureInfo.InvariantCulture);
			}
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		internal static object ConvertArg(object arg, Type t)
		{
			if (arg == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(arg)) return arg;
			if (t.IsEnum) return Enum.ToObject(t, arg);
			if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
			return arg;
		}

		/// A message: call it if the script has it (true then); an IEnumerator result (IEnumerator Start) runs as a coroutine.
		internal static bool Call(MonoBehaviour mb, string name, object arg)
		{
			bool found;
			object r = Invoke(mb, name, arg, out found);
			if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, null);
			return found;
		}

		// ---------------------------------------------------------------- components and activation
		internal static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.m_Components.Add(c);
			Transform t = c as Transform;
			if (t != null) go.m_Transform = t;
			s_Components.Add(c);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if ((object)go == null || go.m_Destroyed || type == null) return null;
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: " + type + " can't be added to " + go.m_Name + ".");
				return null;
			}
			if (type == typeof(Transform)) return go.m_Transform;
			if (type == typeof(RectTransform)) return ToRectTransform(go);
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				// Only m_Type0 of each RequireComponent is read, so a second or third required
				// type is not added here, whereas Unity adds all the types the attribute names.
				Type req = rc.m_Type0;
				if (req == null || go.GetComponent(req) != null) continue;
				Type concrete = req == typeof(Collider) ? typeof(BoxCollider) : req == typeof(Renderer) ? typeof(MeshRenderer) : req;
				if (!concrete.IsAbstract) AddComponent(go, concrete);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (s_Loading) mb.m_Deferred = true;
				else if (go.activeInHierarchy) Awaken(mb);
			}
			return c;
		}

		static RectTransform ToRectTransform(GameObject go)
		{
			Transform old = go.m_Transform;
			RectTransform rt = old as RectTransform;
			if (rt != null) return rt;
			rt = new RectTransform();
			rt.m_GameObject = go;
			rt.m_LocalPosition = old.m_LocalPosition; rt.m_LocalRotation = old.m_LocalRotation; rt.m_LocalScale = old.m_LocalScale;
			rt.m_Parent = old.m_Parent;
			if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			rt.m_Children = old.m_Children;
			foreach (Transform ch in rt.m_Children) ch.m_Parent = rt;
			go.m_Components[go.m_Components.IndexOf(old)] = rt;
			s_Components[s_Components.IndexOf(old)] = rt;
			go.m_Transform = rt;
			old.m_Destroyed = true;
			return rt;
		}

		/// Awake once, then OnEnable when enabled (unless it waits for the scene builder to return).
		internal static void Awaken(MonoBehaviour mb)
		{
			if (mb.m_Deferred || mb.m_Destroyed) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.m_Enabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Call(mb, "OnEnable", null);
		}

		/// go's activeInHierarchy changed: Awake/OnEnable or OnDisable (and coroutines stop) down the tree.
		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				if (active) { if (go.activeInHierarchy) Awaken(mb); }
				else
				{
					if (mb.m_Awoken && mb.m_Enabled) Call(mb, "OnDisable", null);
					StopCoroutines(mb, co => true);
				}
			}
			foreach (Transform ch in go.m_Transform.m_Children.ToArray())
				if (ch.m_GameObject.m_ActiveSelf && !ch.m_Destroyed) ActiveChanged(ch.m_GameObject, active);
		}

		static void AwakeDeferred()
		{
			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.m_Deferred) continue;
				mb.m_Deferred = false;
				if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Awaken(mb);
			}
		}

		// ---------------------------------------------------------------- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: the routine is null."); return null; }
			if (mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(mb, routine, name);
			s_Coroutines.Add(co);
			co.Step();
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_Coroutines) if (!co.m_Done && ReferenceEquals(co.m_Owner, mb) && match(co)) co.m_Done = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				MonoBehaviour o = co.m_Owner;
				if (o.m_Destroyed || !o.m_GameObject.activeInHierarchy) { co.m_Done = true; continue; }
				if (co.Ready(endOfFrame)) co.Step();
			}
		}

		// ---------------------------------------------------------------- destroy
		internal static void ScheduleDestroy(Object obj, float t) { s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) DestroyGameObject(go);
			else if (c is Transform) Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
			else if (c != null) DestroyComponent(c);
			else obj.m_Destroyed = true;
			Compact();
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Destroyed || go.m_Dying) return;
			List<GameObject> tree = new List<GameObject>();
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) tree.Add(t.m_GameObject);
			List<GameObject> active = new List<GameObject>();
			foreach (GameObject g in tree) { g.m_Dying = true; if (g.activeInHierarchy) active.Add(g); }
			foreach (GameObject g in active)
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed && mb.m_Awoken && mb.m_Enabled) Call(mb, "OnDisable", null);
				}
			foreach (GameObject g in tree)
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed && mb.m_Awoken) Call(mb, "OnDestroy", null);
				}
			Transform tr = go.m_Transform;
			if (tr.m_Parent != null) { tr.m_Parent.m_Children.Remove(tr); tr.m_Parent = null; }
			foreach (GameObject g in tree)
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
			}
		}

		/// <summary>
		/// No RequireComponent check is made here, so a component that another one depends on is
		/// still removed, whereas Unity logs an error and keeps it.
		/// </summary>
		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.m_Awoken)
			{
				if (mb.m_Enabled && c.m_GameObject.activeInHierarchy) Call(mb, "OnDisable", null);
				if (!c.m_Destroyed) Call(mb, "OnDestroy", null);
			}
			c.m_Destroyed = true;
			c.m_GameObject.m_Components.Remove(c);
		}

		static void Compact()
		{
			s_GameObjects.RemoveAll(g => g.m_Destroyed);
			s_Components.RemoveAll(c => c.m_Destroyed);
			foreach (Coroutine co in s_Coroutines) if (co.m_Owner.m_Destroyed) co.m_Done = true;
			if ((object)s_MouseTarget != null && s_MouseTarget.m_Destroyed) s_MouseTarget = null;
		}

		// ---------------------------------------------------------------- instantiate
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if ((object)src == null && original is Component) src = ((Component)original).m_GameObject;
			if ((object)src == null)
			{
				Object copy = original.ShallowCopy();
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, map);
			foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
			Transform rt = root.m_Transform, st = src.m_Transform;
			rt.m_LocalPosition = position ?? st.position;
			rt.m_LocalRotation = rotation ?? st.rotation;
			rt.m_LocalScale = st.m_LocalScale;
			root.m_Name = src.m_Name + "(Clone)";
			if (s_Loading)
			{
				foreach (object o in map.Values) if (o is MonoBehaviour) ((MonoBehaviour)o).m_Deferred = true;
			}
			else if (root.activeInHierarchy) ActiveChanged(root, true);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.m_Name, false);
			g.tag = src.tag; g.layer = src.layer; g.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = g;
			foreach (Component c in src.m_Components)
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(g, n);
				map[c] = n;
				if (c is Behaviour) ((Behaviour)n).m_Enabled = ((Behaviour)c).m_Enabled;
				Transform st = c as Transform;
				if (st != null)
				{
					Transform nt = (Transform)n;
					nt.m_LocalPosition = st.m_LocalPosition; nt.m_LocalRotation = st.m_LocalRotation; nt.m_LocalScale = st.m_LocalScale;
					RectTransform sr = st as RectTransform;
					if (sr != null) { ((RectTransform)nt).m_AnchoredPosition = sr.m_AnchoredPosition; ((RectTransform)nt).m_SizeDelta = sr.m_SizeDelta; }
				}
			}
			foreach (Transform ch in src.m_Transform.m_Children)
			{
				GameObject gc = CloneTree(ch.m_GameObject, map);
				gc.m_Transform.m_Parent = g.m_Transform;
				g.m_Transform.m_Children.Add(gc.m_Transform);
			}
			return g;
		}

		// Copies the instance fields declared below Component/Behaviour/MonoBehaviour (see CopyValue for what is copied how).
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type k = type; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component) && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					// Private fields without SerializeField are copied as well, whereas Unity's
					// Instantiate copies only serialized fields and leaves the others at the new
					// instance's initial values.
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					object v;
					if (CopyValue(f.GetValue(src), map, depth, out v)) f.SetValue(dst, v);
				}
		}

		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// Engine objects are remapped into the copy; arrays and List<> are copied; the game's [Serializable] classes are
		// deep-copied; other references (dictionaries, delegates, helpers) keep the value the new component's constructor gave.
		static bool CopyValue(object v, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			object mapped;
			if (v is Object) { if (map.TryGetValue(v, out mapped)) result = mapped; return true; }
			if (map.TryGetValue(v, out mapped)) { result = mapped; return true; }
			if (depth > 8 || v is Delegate) return false;
			Type t = v.GetType();
			Array a = v as Array;
			if (a != null)
			{
				Array n = (Array)a.Clone();
				map[v] = n;
				if (!t.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) { object e; n.SetValue(CopyValue(a.GetValue(i), map, depth + 1, out e) ? e : null, i); }
				result = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v, n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object x in src) { object e; n.Add(CopyValue(x, map, depth + 1, out e) ? e : null); }
				result = n;
				return true;
			}
			// A [Serializable] object reached from two fields maps to one shared copy through map,
			// whereas Unity's plain serialization gives each field its own copy.
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				object n = s_MemberwiseClone.Invoke(v, null);
				map[v] = n;
				CopyFields(v, n, t, map, depth + 1);
				result = n;
				return true;
			}
			return false;
		}

		// ---------------------------------------------------------------- scenes
		internal static void RequestLoad(int index, string name) { s_PendingScene = name; s_PendingLevel = index; }

		internal static AsyncOperation RequestLoadAsync(int index, string name)
		{
			AsyncOperation op = new AsyncOperation { m_Level = index, m_Scene = name };
			s_AsyncOps.Add(op);
			return op;
		}

		/// Unloads the scene (all but DontDestroyOnLoad objects and templates), builds the new one, wakes it.
		internal static void LoadScene(int index, string name, bool levelWasLoaded)
		{
			s_PendingScene = null;
			foreach (GameObject go in s_GameObjects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_Template && !go.m_DontDestroy) DestroyGameObject(go);
			Compact();
			s_MouseTarget = null;
			Time.s_LevelLoadTime = Time.s_Time;
			s_LoadedLevel = index;
			s_LoadedLevelName = name;
			s_Loading = true;
			try { if (s_SceneBuilder != null) s_SceneBuilder(name); }
			catch (Exception e) { Debug.LogException(e); }
			finally { s_Loading = false; }
			AwakeDeferred();
			if (!levelWasLoaded) return;
			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed && mb.m_Awoken && mb.m_GameObject.activeInHierarchy) Call(mb, "OnLevelWasLoaded", index);
			}
		}

		// ---------------------------------------------------------------- the frame
		internal static void Frame(float dt)
		{
			Time.s_FrameCount++;
			Time.s_Realtime += dt;
			Time.s_DeltaTime = dt * Time.s_TimeScale;
			Time.s_Time += Time.s_DeltaTime;

			RunStarts();
			float step = Time.s_FixedDeltaTime;
			// Unlike Unity, nothing caps the frame at Time.maximumDeltaTime: with time scale 1, a
			// 1 s dt and a 0.02 s fixed step run 50 FixedUpdate and physics steps in this one
			// frame, and deltaTime stays 1 s.
			while (step > 0f && Time.s_FixedTime + step <= Time.s_Time + 1e-6)
			{
				Time.s_FixedTime += step;
				Time.s_InFixed = true;
				try
				{
					Broadcast("FixedUpdate");
					try { Physics.Step(); } catch (Exception e) { Debug.LogException(e); }
				}
				finally { Time.s_InFixed = false; }
			}
			MouseEvents();
			RunStarts();
			Broadcast("Update");
			RunCoroutines(false);
			Broadcast("LateUpdate");
			EndOfFrame();
		}

		static void RunStarts()
		{
			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Started || !mb.m_Awoken || mb.m_Destroyed || !mb.m_Enabled || !mb.m_GameObject.activeInHierarchy) continue;
				mb.m_Started = true;
				Call(mb, "Start", null);
			}
		}

		static void Broadcast(string name)
		{
			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.m_Started || !mb.m_Enabled || mb.m_Destroyed || !HasMethod(mb, name) || !mb.m_GameObject.activeInHierarchy) continue;
				Call(mb, name, null);
			}
		}

		/// Sends a message to every script on an active object (OnApplicationPause/Quit).
		internal static void SendToAll(string name, object arg)
		{
			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed && mb.m_Awoken && mb.m_GameObject.activeInHierarchy) Call(mb, name, arg);
			}
		}

		static void MouseEvents()
		{
			try
			{
				// Only button 0 drives OnMouseDown, OnMouseDrag and OnMouseUp, whereas Unity also
				// sends OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton, which this
				// stub never sends.
				if (Input.GetMouseButtonDown(0))
				{
					s_MouseTarget = null;
					Camera cam = Camera.main;
					RaycastHit hit;
					// The ray comes from Camera.main alone, whereas Unity checks every camera, in
					// depth order, for mouse events.
					if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider != null)
					{
						s_MouseTarget = hit.collider;
						Send(MouseObject(s_MouseTarget), "OnMouseDown", null);
					}
				}
				else if (Input.GetMouseButton(0) && s_MouseTarget != null)
					Send(MouseObject(s_MouseTarget), "OnMouseDrag", null);
				if (Input.GetMouseButtonUp(0) && (object)s_MouseTarget != null)
				{
					Collider c = s_MouseTarget;
					s_MouseTarget = null;
					if (c != null) Send(MouseObject(c), "OnMouseUp", null);
				}
			}
			catch (Exception e) { Debug.LogException(e); }
		}

		// As in Unity, a collider that belongs to a Rigidbody gets its mouse messages on the Rigidbody's object.
		static GameObject MouseObject(Collider c)
		{
			Rigidbody rb = c.attachedRigidbody;
			return rb != null ? rb.gameObject : c.gameObject;
		}

		static void EndOfFrame()
		{
			s_AtEndOfFrame = true;
			RunCoroutines(true);
			if (s_PendingDestroy.Count > 0)
			{
				List<KeyValuePair<Object, double>> due = s_PendingDestroy.FindAll(p => p.Value <= Time.s_Time);
				s_PendingDestroy.RemoveAll(p => p.Value <= Time.s_Time);
				foreach (KeyValuePair<Object, double> p in due) DestroyNow(p.Key);
			}
			if (s_PendingScene != null) LoadScene(s_PendingLevel, s_PendingScene, true);
			else
				foreach (AsyncOperation op in s_AsyncOps.ToArray())
				{
					if (!op.allowSceneActivation) continue;
					s_AsyncOps.Remove(op);
					LoadScene(op.m_Level, op.m_Scene, true);
					op.m_Done = true;
					break;
				}
			s_Coroutines.RemoveAll(co => co.m_Done);
			Input.EndFrame();
			s_AtEndOfFrame = false;
		}

		// ---------------------------------------------------------------- reset
		internal static void Reset()
		{
			// As when play stops: OnDisable and OnDestroy run, so scripts drop their static event hooks.
			foreach (GameObject g in s_GameObjects.ToArray()) if (g.m_Transform.m_Parent == null) DestroyGameObject(g);
			foreach (GameObject g in s_GameObjects) g.m_Destroyed = true;
			foreach (Component c in s_Components) c.m_Destroyed = true;
			foreach (Coroutine co in s_Coroutines) co.m_Done = true;
			s_GameObjects.Clear(); s_Components.Clear(); s_Coroutines.Clear();
			s_PendingDestroy.Clear(); s_AsyncOps.Clear();
			s_PendingScene = null; s_Loading = false; s_AtEndOfFrame = false; s_MouseTarget = null;
			s_BuildList.Clear(); s_SceneBuilder = null;
			s_LoadedLevel = 0; s_LoadedLevelName = "";
		}
	}
}
