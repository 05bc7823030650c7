// Stand-in for UnityEngine.GameObject (the Unity engine can't be had here): name, tag, layer, active state,
// components and the scene's list of objects. Activating an object runs Awake/OnEnable of its behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject : Object
	{
		// every game object of the scene, in creation order (assets loaded by Resources are not in it)
		internal static readonly List<GameObject> s_All = new List<GameObject>();

		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_IsAsset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset)
			{
				s_All.Add(this);
				Transform.s_Roots.Add(m_Transform);
			}
		}

		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> r = new List<GameObject>(s_All.Count);
			foreach (GameObject g in s_All) if (!g.m_Destroyed) r.Add(g);
			return r;
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any number is kept as the layer here, while Unity accepts only layers 0 to 31 and logs
		/// an error otherwise.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is taken and null or empty becomes Untagged, while Unity throws when the tag
		/// is not defined in the Tag Manager.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; } }

		// ---- active state
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_IsAsset || m_Destroyed || !m_ActiveSelf) return false;
				Transform p = m_Transform.m_Parent;
				return p == null || p.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			ActiveMayHaveChanged(was);
		}

		internal void ActiveMayHaveChanged(bool was)
		{
			bool now = activeInHierarchy;
			if (was == now) return;
			if (now) ActivateTree(); else DeactivateTree();
		}

		void ActivateTree()
		{
			foreach (Component c in m_Components.ToArray())
			{
				if (!activeInHierarchy) return;
				if (!c.m_Destroyed) c.OnBecameActive();
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
				if (activeInHierarchy && child.m_GameObject.m_ActiveSelf && !child.m_Destroyed) child.m_GameObject.ActivateTree();
		}

		void DeactivateTree()
		{
			foreach (Transform child in m_Transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf && !child.m_Destroyed) child.m_GameObject.DeactivateTree();
			foreach (Component c in m_Components.ToArray())
				if (!c.m_Destroyed) c.OnBecameInactive();
		}

		// ---- components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = FindType(className);
			if (t == null) { Debug.LogError("AddComponent: class '" + className + "' not found"); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type componentType)
		{
			// On a destroyed object this returns null, while Unity throws a
			// MissingReferenceException.
			if (m_Destroyed) return null;
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: '" + componentType + "' is not a component that can be added");
				return null;
			}
			if (componentType == typeof(Transform)) return m_Transform;
			if (componentType == typeof(RectTransform))
			{
				if (!(m_Transform is RectTransform)) m_Transform.ReplaceWith(new RectTransform());
				return m_Transform;
			}
			// No RequireComponent or DisallowMultipleComponent attribute is honoured here, while
			// Unity adds required components first and refuses a second copy of a disallowed one.
			Component c = (Component)Activator.CreateInstance(componentType, true);
			return Attach(c);
		}

		internal Component Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			c.OnAttached();
			if (activeInHierarchy) c.OnBecameActive();
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			if (c.m_Destroyed) return;
			if (activeInHierarchy) c.OnBecameInactive();
			c.OnDestroying();
			m_Components.Remove(c);
			c.m_Destroyed = true;
		}

		static readonly Dictionary<string, Type> s_TypeCache = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			Type t;
			if (s_TypeCache.TryGetValue(name, out t)) return t;
			t = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type x in types)
					if (x != null && (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x)) { t = x; break; }
				if (t != null) break;
			}
			if (t != null) s_TypeCache[name] = t;
			return t;
		}

		static bool Matches(Component c, Type t) { return !c.m_Destroyed && t.IsInstanceOfType(c); }
		static bool MatchesName(Component c, string n)
		{
			if (c.m_Destroyed) return false;
			for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == n || t.FullName == n) return true;
			return false;
		}

		public T GetComponent<T>() { object c = GetComponent(typeof(T)); return c == null ? default(T) : (T)c; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (Matches(c, type)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components) if (MatchesName(c, type)) return c;
			return null;
		}
		public T[] GetComponents<T>() { List<T> r = new List<T>(); GetComponents(r); return r.ToArray(); }
		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in m_Components) if (Matches(c, typeof(T))) results.Add((T)(object)c);
		}
		public Component[] GetComponents(Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in m_Components) if (Matches(c, type)) r.Add(c);
			return r.ToArray();
		}

		// self first, then children depth first; inactive objects only when asked
		void Collect(Type type, bool includeInactive, List<Component> into, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
				if (Matches(c, type)) { into.Add(c); if (firstOnly) return; }
			foreach (Transform child in m_Transform.m_Children)
			{
				child.m_GameObject.Collect(type, includeInactive, into, firstOnly);
				if (firstOnly && into.Count > 0) return;
			}
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { object c = GetComponentInChildren(typeof(T), includeInactive); return c == null ? default(T) : (T)c; }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			Collect(type, includeInactive, r, true);
			return r.Count > 0 ? r[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> r = new List<T>(); GetComponentsInChildren(includeInactive, r); return r.ToArray(); }
		public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			foreach (Component c in GetComponentsInChildren(typeof(T), includeInactive)) results.Add((T)(object)c);
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			Collect(type, includeInactive, r, false);
			return r.ToArray();
		}

		public T GetComponentInParent<T>() { object c = GetComponentInParent(typeof(T)); return c == null ? default(T) : (T)c; }
		public Component GetComponentInParent(Type type)
		{
			Component[] all = GetComponentsInParent(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> r = new List<T>();
			foreach (Component c in GetComponentsInParent(typeof(T), includeInactive)) r.Add((T)(object)c);
			return r.ToArray();
		}
		public Component[] GetComponentsInParent(Type type) { return GetComponentsInParent(type, false); }
		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
				foreach (Component c in t.m_GameObject.m_Components) if (Matches(c, type)) r.Add(c);
			}
			return r.ToArray();
		}

		// ---- messages: to every MonoBehaviour of the object (enabled or not), only while the object is active
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		internal bool Deliver(string methodName, object value)
		{
			bool any = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed) any |= Messages.Call(c, methodName, value, true);
			return any;
		}

		// ---- finding
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') >= 0)
			{
				bool fromRoot = name.StartsWith("/");
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				string rest = slash < 0 ? "" : path.Substring(slash + 1);
				foreach (GameObject g in SceneObjects())
				{
					if (g.name != first || (fromRoot && g.m_Transform.m_Parent != null)) continue;
					Transform t = rest.Length == 0 ? g.m_Transform : g.m_Transform.Find(rest);
					if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
				}
				return null;
			}
			foreach (GameObject g in SceneObjects())
				if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// An undefined tag simply finds nothing here, in both tag searches, while Unity throws
			// a UnityException for a tag missing from the Tag Manager.
			foreach (GameObject g in SceneObjects()) if (g.m_Tag == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject g in SceneObjects()) if (g.m_Tag == tag && g.activeInHierarchy) r.Add(g);
			return r.ToArray();
		}

		// a primitive: a collider of the shape's size, and the mesh filter/renderer when the stand-in has them
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			foreach (string n in new[] { "MeshFilter", "MeshRenderer" })
			{
				Type t = FindType(n);
				if (t != null) g.AddComponent(t);
			}
			switch (type)
			{
				case PrimitiveType.Sphere: g.AddComponent<SphereCollider>(); break;
				case PrimitiveType.Capsule:
				case PrimitiveType.Cylinder: g.AddComponent<CapsuleCollider>(); break;
				case PrimitiveType.Cube: g.AddComponent<BoxCollider>(); break;
				// Plane and Quad get flat box colliders here, while Unity gives both a
				// MeshCollider.
				case PrimitiveType.Plane: g.AddComponent<BoxCollider>().size = new Vector3(10f, 0f, 10f); break;
				case PrimitiveType.Quad: g.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0f); break;
			}
			return g;
		}

		// ---- destruction: children first, then OnDisable/OnDestroy of each component
		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			foreach (Transform child in m_Transform.m_Children.ToArray()) child.m_GameObject.DestroyNow();
			bool wasActive = activeInHierarchy;
			foreach (Component c in m_Components.ToArray())
				if (wasActive && !c.m_Destroyed) c.OnBecameInactive();
			foreach (Component c in m_Components.ToArray())
			{
				if (c.m_Destroyed) continue;
				c.OnDestroying();
				c.m_Destroyed = true;
			}
			m_Transform.DetachFromParentList();
			s_All.Remove(this);
			m_Destroyed = true;
		}

		// ---- cloning: the copy's tree is built inactive, then takes the original's active state (Awake runs then)
		internal override Object CloneInternal(Transform parent, bool worldPositionStays)
		{
			Dictionary<Object, Object> map;
			return CloneTree(parent, worldPositionStays, out map);
		}

		internal GameObject CloneTree(Transform parent, bool worldPositionStays, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>();
			GameObject root = CopyShell(map);
			root.name = name + "(Clone)";
			Cloning.CopyFields(map);
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is GameObject && kv.Key != this) ((GameObject)kv.Value).m_ActiveSelf = ((GameObject)kv.Key).m_ActiveSelf;
			Transform rt = root.m_Transform;
			if (parent != null)
			{
				if (worldPositionStays) { rt.SetParent(parent, false); rt.position = m_Transform.position; rt.rotation = m_Transform.rotation; }
				else rt.SetParent(parent, false);
			}
			root.SetActive(m_ActiveSelf);
			return root;
		}

		GameObject CopyShell(Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(name, false);
			g.m_ActiveSelf = false;
			g.m_Tag = m_Tag;
			g.layer = layer;
			map[this] = g;
			if (m_Transform is RectTransform) g.m_Transform.ReplaceWith(new RectTransform());
			map[m_Transform] = g.m_Transform;
			foreach (Component c in m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = g;
				g.m_Components.Add(nc);
				nc.OnAttached();
				map[c] = nc;
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				GameObject cg = child.m_GameObject.CopyShell(map);
				cg.m_Transform.SetParent(g.m_Transform, false);
			}
			return g;
		}
	}
}
