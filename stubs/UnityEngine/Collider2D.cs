// Stand-in for UnityEngine.Collider2D (the Unity engine can't be had here): a box in the XY plane that follows the
// transform; two overlapping ones get the 2D collision/trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		// the local box of the shape (center, size)
		internal virtual Vector2 LocalSize { get { return Vector2.one; } }

		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector2 e = LocalSize * 0.5f;
				Bounds b = new Bounds(t.TransformPoint(offset), Vector3.zero);
				for (int i = 0; i < 4; i++)
				{
					Vector3 p = t.TransformPoint(new Vector3(offset.x + ((i & 1) == 0 ? -e.x : e.x), offset.y + ((i & 2) == 0 ? -e.y : e.y), 0f));
					b.Encapsulate(p);
				}
				return b;
			}
		}

		internal bool Overlaps(Collider2D o)
		{
			Bounds a = bounds, b = o.bounds;
			return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
		}

		internal static List<Collider2D> AllLive()
		{
			List<Collider2D> r = new List<Collider2D>();
			foreach (GameObject g in GameObject.SceneObjects())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.m_Components)
				{
					Collider2D col = c as Collider2D;
					if (col != null && col.enabled && !col.m_Destroyed) r.Add(col);
				}
			}
			return r;
		}
	}
}
