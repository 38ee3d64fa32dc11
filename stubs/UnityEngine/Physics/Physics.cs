// Engine stand-in (not Unity): Physics, raycasts against the colliders' world boxes, gravity on the bodies that use it, and trigger enter/stay/exit.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		// Unity's DefaultRaycastLayers: every layer but 2 (Ignore Raycast).
		const int DefaultRaycastLayers = ~(1 << 2);

		// Unity's default gravity, on y.
		const float Gravity = -9.81f;

		// The tolerance of box comparisons: boxes must overlap by more than this to meet, so touching faces
		// do not.
		const float eps = 1e-4f;

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, maxDistance, layerMask).Count > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray.origin, ray.direction, maxDistance, layerMask).ToArray();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, maxDistance, layerMask).ToArray();
		}

		// Every enabled collider (active object) on the mask that the ray enters within maxDistance, nearest
		// first. As in Unity, a collider that holds the ray's origin is not hit; triggers are hit.
		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			float len = (float)System.Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
			if (len < 1e-12f) return hits;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x / len, direction.y / len, direction.z / len };
			foreach (Collider c in Engine.Live<Collider>())
			{
				if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				Vector3 min, max;
				c.WorldBox(out min, out max);
				float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (System.Math.Abs(d[i]) < 1e-9f) { miss = o[i] < lo[i] || o[i] > hi[i]; continue; }
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					if (t2 < tmax) tmax = t2;
					miss = tmin > tmax;
				}
				if (miss || axis < 0 || tmin < 0f || tmin > maxDistance) continue;
				float[] n = new float[3];
				n[axis] = d[axis] > 0f ? -1f : 1f;
				RaycastHit h = new RaycastHit();
				h.m_Point = new Vector3(o[0] + d[0] * tmin, o[1] + d[1] * tmin, o[2] + d[2] * tmin);
				h.m_Normal = new Vector3(n[0], n[1], n[2]);
				h.m_Distance = tmin;
				h.m_Collider = c;
				int k = hits.Count;
				while (k > 0 && hits[k - 1].m_Distance > tmin) k--;
				hits.Insert(k, h);
			}
			return hits;
		}

		sealed class Pair { public Collider a, b; public Rigidbody ra, rb; }
		static Dictionary<long, Pair> s_Pairs = new Dictionary<long, Pair>();

		// Each physics step first: a Rigidbody that is not kinematic and uses gravity falls, keeping its speed,
		// and stops where the box around its own enabled non-trigger colliders (with none, its position) meets
		// the top of another enabled non-trigger collider under it: one that overlaps it across (touching
		// faces do not count; the position may lie on an edge) with its top no higher than the box's top,
		// or with its bottom lower than the box's bottom. A body already inside such a collider, as feet a
		// little inside the block they walk on, stays where it is; it is never pushed up.
		static void Fall(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Rigidbody body in Engine.Live<Rigidbody>())
			{
				if (body.isKinematic || !body.useGravity) body.m_FallSpeed = 0f;
				else bodies.Add(body);
			}
			if (bodies.Count == 0) return;
			List<Collider> solids = new List<Collider>();
			foreach (Collider c in Engine.Live<Collider>()) if (c.enabled && !c.isTrigger) solids.Add(c);
			int n = solids.Count;
			Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
			Rigidbody[] owners = new Rigidbody[n];
			for (int i = 0; i < n; i++) { solids[i].WorldBox(out mins[i], out maxs[i]); owners[i] = solids[i].attachedRigidbody; }
			foreach (Rigidbody body in bodies)
			{
				Vector3 p = body.transform.position, lo = p, hi = p;
				bool box = false;
				for (int i = 0; i < n; i++)
				{
					if ((object)owners[i] != body) continue;
					Vector3 a = mins[i], b = maxs[i];
					lo = box ? new Vector3(System.Math.Min(lo.x, a.x), System.Math.Min(lo.y, a.y), System.Math.Min(lo.z, a.z)) : a;
					hi = box ? new Vector3(System.Math.Max(hi.x, b.x), System.Math.Max(hi.y, b.y), System.Math.Max(hi.z, b.z)) : b;
					box = true;
				}
				float ground = float.NegativeInfinity;
				for (int i = 0; i < n; i++)
				{
					if ((object)owners[i] == body) continue;
					Vector3 a = mins[i], b = maxs[i];
					bool under = box ? hi.x > a.x + eps && b.x > lo.x + eps && hi.z > a.z + eps && b.z > lo.z + eps
						: p.x >= a.x && p.x <= b.x && p.z >= a.z && p.z <= b.z;
					if (under && (b.y <= hi.y + eps || a.y < lo.y) && b.y > ground) ground = b.y;
				}
				body.m_FallSpeed += Gravity * dt;
				float drop = body.m_FallSpeed * dt;
				if (lo.y + drop <= ground) { drop = System.Math.Min(0f, ground - lo.y); body.m_FallSpeed = 0f; }
				if (drop != 0f) body.transform.position = new Vector3(p.x, p.y + drop, p.z);
			}
		}

		// Called by the frame loop after each FixedUpdate: once the bodies have fallen, pairs of enabled
		// colliders on active objects whose boxes overlap (touching faces do not count), one a trigger, one
		// side with a Rigidbody (not the same one), get OnTriggerEnter, then OnTriggerStay each step, and
		// OnTriggerExit when they part or one is disabled or made inactive; a destroyed collider's pairs are
		// dropped without a message.
		internal static void Step()
		{
			Fall(Time.s_FixedDeltaTime);
			List<Collider> cols = new List<Collider>();
			foreach (Collider c in Engine.Live<Collider>()) if (c.enabled) cols.Add(c);
			int n = cols.Count;
			Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
			Rigidbody[] rbs = new Rigidbody[n];
			for (int i = 0; i < n; i++) { cols[i].WorldBox(out mins[i], out maxs[i]); rbs[i] = cols[i].attachedRigidbody; }
			Dictionary<long, Pair> now = new Dictionary<long, Pair>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
					if (rbs[i] == null && rbs[j] == null) continue;
					if (rbs[i] != null && (object)rbs[i] == (object)rbs[j]) continue;
					Vector3 a0 = mins[i], a1 = maxs[i], b0 = mins[j], b1 = maxs[j];
					if (!(a1.x > b0.x + eps && b1.x > a0.x + eps && a1.y > b0.y + eps && b1.y > a0.y + eps && a1.z > b0.z + eps && b1.z > a0.z + eps)) continue;
					Collider ca = cols[i], cb = cols[j];
					Rigidbody ra = rbs[i], rb = rbs[j];
					if (ca.GetInstanceID() > cb.GetInstanceID()) { Collider t = ca; ca = cb; cb = t; Rigidbody r = ra; ra = rb; rb = r; }
					now[Key(ca, cb)] = new Pair { a = ca, b = cb, ra = ra, rb = rb };
				}
			Dictionary<long, Pair> old = s_Pairs;
			s_Pairs = now;
			foreach (KeyValuePair<long, Pair> kv in old)
				if (!now.ContainsKey(kv.Key)) Send(kv.Value, "OnTriggerExit");
			foreach (KeyValuePair<long, Pair> kv in now)
				if (!old.ContainsKey(kv.Key)) Send(kv.Value, "OnTriggerEnter");
			foreach (KeyValuePair<long, Pair> kv in now)
				if (old.ContainsKey(kv.Key)) Send(kv.Value, "OnTriggerStay");
		}

		static long Key(Collider a, Collider b) { return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID(); }

		static void Send(Pair p, string method)
		{
			if (!p.a || !p.b) return;
			SendTo(p.a, p.ra, p.b, method);
			if (p.a && p.b) SendTo(p.b, p.rb, p.a, method);
		}

		// To the collider's object and, if it is a child of its Rigidbody, to the Rigidbody's object too.
		static void SendTo(Collider self, Rigidbody rb, Collider other, string method)
		{
			GameObject go = self.gameObject;
			Engine.Send(go, method, other);
			if (rb != null && rb.gameObject != go) Engine.Send(rb.gameObject, method, other);
		}
	}
}
