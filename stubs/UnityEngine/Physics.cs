// Stand-in for UnityEngine.Physics (the Unity engine can't be had here). Only this: every collider is the world box
// of its bounds; rays hit those boxes; EngineLoop's physics step sends collision/trigger messages when two boxes start,
// stay or stop overlapping (trigger messages when either is a trigger), to both objects, when (as in the engine) one of
// the two moves by a Rigidbody (or is a CharacterController) and they don't share it; the mouse step sends the
// OnMouse* messages to the object under Input.mousePosition seen from Camera.main. Nothing moves by itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers { get; set; } = true;


		internal static List<Collider> AllColliders()
		{
			List<Collider> r = new List<Collider>();
			foreach (GameObject g in GameObject.SceneObjects())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.m_Components)
				{
					Collider col = c as Collider;
					if (col != null && col.Live) r.Add(col);
				}
			}
			return r;
		}

		internal static RaycastHit MakeHit(Collider c, Bounds b, Ray ray, float distance)
		{
			Vector3 p = ray.GetPoint(distance);
			// the normal of the box face the point lies on
			Vector3 n = Vector3.zero, rel = p - b.center, e = b.extents;
			float best = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float gap = Mathf.Abs(e[i] - Mathf.Abs(rel[i]));
				if (gap < best) { best = gap; n = Vector3.zero; n[i] = rel[i] >= 0f ? 1f : -1f; }
			}
			return new RaycastHit { point = p, normal = n, distance = distance, collider = c };
		}

		static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction q)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
			foreach (Collider c in AllColliders())
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				if (c.isTrigger && !triggers) continue;
				Bounds b = c.ComputeBounds();
				float d;
				if (b.IntersectRay(ray, out d) && d <= maxDistance) hits.Add(MakeHit(c, b, ray, d));
			}
			// Hits come out sorted nearest first here; Unity's RaycastAll gives them in no set
			// order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray, out h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit h; return Raycast(ray, out h, maxDistance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			List<RaycastHit> hits = Cast(ray, maxDistance, layerMask, queryTriggerInteraction);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(new Ray(origin, direction)); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return Cast(ray, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal).ToArray(); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(new Ray(origin, direction)); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return RaycastAll(new Ray(origin, direction), maxDistance); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return RaycastAll(new Ray(origin, direction), maxDistance, layerMask); }

		// ---- the physics step: contacts between boxes
		struct Pair { public Component a, b; public bool trigger, is2D; }
		static Dictionary<long, Pair> s_Contacts = new Dictionary<long, Pair>();

		static long PairKey(Object a, Object b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		internal static void Step()
		{
			Dictionary<long, Pair> now = new Dictionary<long, Pair>();
			List<Collider> cols = AllColliders();
			Bounds[] boxes = cols.ConvertAll(c => c.ComputeBounds()).ToArray();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject) continue;
					if (!boxes[i].Intersects(boxes[j])) continue;
					object ba = Body(a), bb = Body(b);
					// Any rigidbody counts here, kinematic or not, and so does a
					// CharacterController. In Unity, a pair whose only bodies are kinematic
					// rigidbodies gets trigger messages but no collision messages, and a
					// CharacterController reports what it hits through OnControllerColliderHit,
					// not OnCollision messages.
					if (ba == null && bb == null || ba == bb) continue;
					now[PairKey(a, b)] = new Pair { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
				}
			List<Collider2D> cols2 = Collider2D.AllLive();
			for (int i = 0; i < cols2.Count; i++)
				for (int j = i + 1; j < cols2.Count; j++)
				{
					Collider2D a = cols2[i], b = cols2[j];
					if (a.gameObject == b.gameObject) continue;
					if (!a.Overlaps(b)) continue;
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == null && rb == null || ra == rb) continue;
					now[PairKey(a, b)] = new Pair { a = a, b = b, trigger = a.isTrigger || b.isTrigger, is2D = true };
				}
			Dictionary<long, Pair> before = s_Contacts;
			s_Contacts = now;
			foreach (KeyValuePair<long, Pair> kv in now)
				Notify(kv.Value, before.ContainsKey(kv.Key) ? "Stay" : "Enter");
			foreach (KeyValuePair<long, Pair> kv in before)
				if (!now.ContainsKey(kv.Key) && kv.Value.a && kv.Value.b) Notify(kv.Value, "Exit");
		}

		static void Notify(Pair p, string phase)
		{
			string suffix = p.is2D ? "2D" : "";
			if (p.trigger)
			{
				Send(p.a, "OnTrigger" + phase + suffix, p.b);
				Send(p.b, "OnTrigger" + phase + suffix, p.a);
			}
			else if (p.is2D)
			{
				Send(p.a, "OnCollision" + phase + suffix, Collision2D.Between((Collider2D)p.a, (Collider2D)p.b));
				Send(p.b, "OnCollision" + phase + suffix, Collision2D.Between((Collider2D)p.b, (Collider2D)p.a));
			}
			else
			{
				Send(p.a, "OnCollision" + phase, Between((Collider)p.a, (Collider)p.b));
				Send(p.b, "OnCollision" + phase, Between((Collider)p.b, (Collider)p.a));
			}
		}

		// what moves the collider: its rigidbody, or a character controller itself
		static object Body(Collider c)
		{
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null) return rb;
			return c is CharacterController ? c : null;
		}

		static Collision Between(Collider self, Collider other)
		{
			Bounds a = self.ComputeBounds(), b = other.ComputeBounds();
			Vector3 p = b.ClosestPoint(a.center);
			Vector3 n = a.center - p;
			Rigidbody ra = self.attachedRigidbody, rb = other.attachedRigidbody;
			Vector3 rel = (rb != null ? rb.velocity : Vector3.zero) - (ra != null ? ra.velocity : Vector3.zero);
			ContactPoint cp = new ContactPoint { point = p, normal = n.sqrMagnitude > 0f ? n.normalized : Vector3.up, thisCollider = self, otherCollider = other };
			return new Collision { collider = other, relativeVelocity = rel, contacts = new[] { cp } };
		}

		// the message goes to the collider's object (and to its rigidbody's object when that is another one)
		static void Send(Component target, string message, object arg)
		{
			if (!target || !target.gameObject.activeInHierarchy) return;
			target.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Collider c = target as Collider;
			Rigidbody rb = c != null ? c.attachedRigidbody : null;
			if (rb != null && rb.gameObject != target.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// ---- mouse messages
		static Collider s_MouseOver, s_MouseDown;

		internal static void MouseStep()
		{
			Collider hit = null;
			Camera cam = Camera.main;
			if (cam != null)
			{
				RaycastHit h;
				if (Raycast(cam.ScreenPointToRay(Input.mousePosition), out h, cam.farClipPlane, cam.cullingMask & DefaultRaycastLayers))
					hit = h.collider;
			}
			if (s_MouseOver != hit)
			{
				if (s_MouseOver) MouseMessage(s_MouseOver, "OnMouseExit");
				s_MouseOver = hit;
				if (hit) MouseMessage(hit, "OnMouseEnter");
			}
			if (hit) MouseMessage(hit, "OnMouseOver");
			if (Input.GetMouseButtonDown(0))
			{
				s_MouseDown = hit;
				if (hit) MouseMessage(hit, "OnMouseDown");
			}
			else if (s_MouseDown && Input.GetMouseButton(0)) MouseMessage(s_MouseDown, "OnMouseDrag");
			if (Input.GetMouseButtonUp(0) && s_MouseDown)
			{
				Collider down = s_MouseDown;
				s_MouseDown = null;
				MouseMessage(down, "OnMouseUp");
				if (down == hit) MouseMessage(down, "OnMouseUpAsButton");
			}
			else if (Input.GetMouseButtonUp(0)) s_MouseDown = null;
		}

		static void MouseMessage(Collider c, string message)
		{
			if (!c.gameObject.activeInHierarchy) return;
			foreach (Component comp in c.gameObject.m_Components.ToArray())
				if (comp is MonoBehaviour && ((MonoBehaviour)comp).isActiveAndEnabled) Messages.Call(comp, message);
		}

		internal static void Reset()
		{
			s_Contacts.Clear();
			s_MouseOver = null;
			s_MouseDown = null;
			gravity = new Vector3(0f, -9.81f, 0f);
			queriesHitTriggers = true;
		}
	}
}
