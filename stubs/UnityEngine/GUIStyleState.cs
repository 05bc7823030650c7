// Stand-in for UnityEngine.GUIStyleState (the Unity engine can't be had here): background and text colour of one control state.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
		public Texture2D[] scaledBackgrounds = new Texture2D[0];

		public GUIStyleState() { }

		internal GUIStyleState(GUIStyleState other)
		{
			if (other == null) return;
			background = other.background;
			textColor = other.textColor;
			scaledBackgrounds = other.scaledBackgrounds;
		}
	}
}
