// Stand-in for UnityEngine.UI.Image (the Unity engine can't be had here): a UI image keeping its sprite and fill.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

		public Sprite sprite;
		Sprite _overrideSprite;
		float _fillAmount = 1f;

		public Sprite overrideSprite
		{
			get { return _overrideSprite != null ? _overrideSprite : sprite; }
			set { _overrideSprite = value; }
		}

		public Type type;
		public FillMethod fillMethod;
		public int fillOrigin;
		public bool fillClockwise = true;
		public bool fillCenter = true;
		public bool preserveAspect;

		public float fillAmount
		{
			get { return _fillAmount; }
			set { _fillAmount = Mathf.Clamp01(value); }
		}

		public Texture mainTexture { get { return overrideSprite != null ? overrideSprite.texture : null; } }

		public override void SetNativeSize()
		{
			RectTransform rt = rectTransform;
			if (overrideSprite != null && rt != null) rt.sizeDelta = new Vector2(overrideSprite.rect.width, overrideSprite.rect.height);
		}
	}
}
