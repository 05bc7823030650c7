// Stand-in for UnityEngine.Texture3D (the Unity engine can't be had here): a volume texture asset that draws
// nothing; it keeps its size.
namespace UnityEngine
{
	public class Texture3D : Texture
	{
		public int depth { get; private set; }

		public Texture3D(int width, int height, int depth, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
		}
	}
}
