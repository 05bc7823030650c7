// Stand-in for UnityEngine.UI.Image (the Unity engine can't be had here): a UI image keeping its sprite and fill.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		public Sprite sprite;
		Sprite _overrideSprite;

		public Sprite overrideSprite
		{
			get { return _overrideSprite != null ? _overrideSprite : sprite; }
			set { _overrideSprite = value; }
		}

		public Type type;

		public override void SetNativeSize()
		{
			RectTransform rt = rectTransform;
			if (overrideSprite != null && rt != null) rt.sizeDelta = new Vector2(overrideSprite.rect.width, overrideSprite.rect.height);
		}
	}
}
