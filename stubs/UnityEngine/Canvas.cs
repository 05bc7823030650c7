// Stand-in for UnityEngine.Canvas (the Unity engine can't be had here): root of a UI tree, keeping its settings.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
		public Camera worldCamera;
		public float planeDistance = 100f;
		public float scaleFactor = 1f;
		public float referencePixelsPerUnit = 100f;
		public bool pixelPerfect;
		public bool overrideSorting;
		public int sortingOrder;
		public int sortingLayerID;
		public string sortingLayerName = "Default";

		/// The top canvas of the tree this one sits in.
		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (Transform t = transform.parent; t != null; t = t.parent)
				{
					Canvas c = t.GetComponent<Canvas>();
					if (c != null) root = c;
				}
				return root;
			}
		}

		public bool isRootCanvas { get { return rootCanvas == this; } }
	}
}
