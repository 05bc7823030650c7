// Stand-in for UnityEngine.RenderTexture (the Unity engine can't be had here): a texture a camera would render into.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public int depth;

		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
		}

		public bool Create() { return true; }
	}
}
