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

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public virtual void SetNativeSize() { }
	}
}
