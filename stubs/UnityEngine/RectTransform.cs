// Stand-in for UnityEngine.RectTransform (the Unity engine can't be had here): a Transform that keeps the
// rectangle layout state (anchors, pivot, size, anchored position). anchoredPosition moves localPosition
// relative to the anchor reference point in the parent's rect.
using System;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		Vector2 m_SizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		RectTransform ParentRect { get { return m_Parent as RectTransform; } }

		// where anchoredPosition (0,0) lies in the parent's local space
		Vector2 AnchorReference
		{
			get
			{
				RectTransform p = ParentRect;
				if (p == null) return Vector2.zero;
				Rect pr = p.rect;
				Vector2 a = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
				return pr.min + Vector2.Scale(pr.size, a);
			}
		}

		public Vector2 anchorMin { get { return m_AnchorMin; } set { Vector2 ap = anchoredPosition; m_AnchorMin = value; anchoredPosition = ap; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { Vector2 ap = anchoredPosition; m_AnchorMax = value; anchoredPosition = ap; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { Vector2 ap = anchoredPosition; m_SizeDelta = value; anchoredPosition = ap; } }

		public Vector2 anchoredPosition
		{
			get { Vector3 lp = localPosition; return new Vector2(lp.x, lp.y) - AnchorReference; }
			set { Vector2 r = AnchorReference + value; localPosition = new Vector3(r.x, r.y, localPosition.z); }
		}
		public Vector3 anchoredPosition3D
		{
			get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
			set { anchoredPosition = new Vector2(value.x, value.y); Vector3 lp = localPosition; lp.z = value.z; localPosition = lp; }
		}

		// the rectangle in this transform's own space, pivot at the origin
		public Rect rect
		{
			get
			{
				RectTransform p = ParentRect;
				Vector2 size = m_SizeDelta;
				if (p != null) size += Vector2.Scale(p.rect.size, m_AnchorMax - m_AnchorMin);
				return new Rect(-Vector2.Scale(m_Pivot, size), size);
			}
		}

		internal override void CopyLocalFrom(Transform o)
		{
			base.CopyLocalFrom(o);
			RectTransform r = o as RectTransform;
			if (r == null) return;
			m_AnchorMin = r.m_AnchorMin; m_AnchorMax = r.m_AnchorMax; m_Pivot = r.m_Pivot; m_SizeDelta = r.m_SizeDelta;
		}
	}
}
