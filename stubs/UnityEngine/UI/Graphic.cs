// Stand-in for UnityEngine.UI.Graphic (the Unity engine can't be had here): base of the UI visuals, keeping colour and material.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Color _color = Color.white;

		public virtual Color color
		{
			get { return _color; }
			set { _color = value; }
		}

		public virtual Material material { get; set; }
		public bool raycastTarget = true;

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		/// The nearest canvas above this graphic.
		public Canvas canvas
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Canvas c = t.GetComponent<Canvas>();
					if (c != null) return c;
				}
				return null;
			}
		}

		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetNativeSize() { }
	}
}
