// Stand-in for UnityEngine.Component (the Unity engine can't be had here): a part attached to a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}
		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		/// <summary>
		/// Unity's Component also offers GetComponentInChildren, CompareTag and SendMessage, which
		/// this stub leaves out.
		/// </summary>
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public void GetComponents<T>(List<T> results) { m_GameObject.GetComponents<T>(results); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

		// ---- lifecycle hooks the GameObject drives (MonoBehaviour overrides them)
		internal virtual void OnAttached() { }
		internal virtual void OnBecameActive() { }
		internal virtual void OnBecameInactive() { }
		internal virtual void OnDestroying() { }

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			if (m_GameObject == null) { m_Destroyed = true; return; }
			if (this is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			m_GameObject.RemoveComponent(this);
		}

		internal override Object CloneInternal(Transform parent, bool worldPositionStays)
		{
			if (m_GameObject == null) return base.CloneInternal(parent, worldPositionStays);
			Dictionary<Object, Object> map;
			GameObject copy = m_GameObject.CloneTree(parent, worldPositionStays, out map);
			return map[this];
		}
	}
}
