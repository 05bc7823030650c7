// Stand-in for UnityEngine.Texture2D (the Unity engine can't be had here): the pixels are kept in memory
// (row 0 at the bottom); Apply uploads nothing. LoadImage takes a PNG, JPEG, GIF or BMP file's size from
// its header; the image itself is not decoded (nothing reads a loaded image's pixels here).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the pixels in a Color array, so SetPixel and GetPixel work without a graphics device:
	/// GetPixel repeats or clamps out-of-range coordinates by wrapMode, SetPixel drops any pixel
	/// outside the texture, and Resize or a successful LoadImage replace the array with a cleared
	/// one of the new size.
	/// </summary>
	public class Texture2D : Texture
	{
		Color[] _pixels;

		public TextureFormat format { get; private set; }
		public int mipmapCount { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = Math.Max(0, width);
			m_Height = Math.Max(0, height);
			this.format = format;
			mipmapCount = mipmap ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(m_Width, m_Height)), 2)) : 1;
			_pixels = new Color[m_Width * m_Height];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }

		public override int width { get { return m_Width; } set { throw new NotSupportedException("Texture2D width can't be set; use Resize"); } }
		public override int height { get { return m_Height; } set { throw new NotSupportedException("Texture2D height can't be set; use Resize"); } }

		int Index(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0) return -1;
			if (wrapMode == TextureWrapMode.Repeat) { x = ((x % m_Width) + m_Width) % m_Width; y = ((y % m_Height) + m_Height) % m_Height; }
			else { x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1); }
			return y * m_Width + x;
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			_pixels[y * m_Width + x] = color;
		}

		public Color GetPixel(int x, int y)
		{
			int i = Index(x, y);
			return i < 0 ? Color.clear : _pixels[i];
		}

		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		public bool Resize(int width, int height)
		{
			m_Width = Math.Max(0, width);
			m_Height = Math.Max(0, height);
			_pixels = new Color[m_Width * m_Height];
			return true;
		}

		/// <summary>
		/// Unlike Unity, whose LoadImage takes only PNG and JPEG data, this stub also accepts GIF
		/// and BMP headers and takes the size from them.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ImageSize(data, out w, out h)) return false;
			Resize(w, h);
			return true;
		}

		static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 26) return false;
			if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			if (d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
			{
				w = d[6] | (d[7] << 8);
				h = d[8] | (d[9] << 8);
				return w > 0 && h > 0;
			}
			if (d[0] == 'B' && d[1] == 'M')
			{
				w = BitConverter.ToInt32(d, 18);
				h = Math.Abs(BitConverter.ToInt32(d, 22));
				return w > 0 && h > 0;
			}
			if (d[0] == 0xFF && d[1] == 0xD8)
			{
				// JPEG: walk the segments to a start-of-frame marker (C0-CF but C4, C8, CC)
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte marker = d[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return w > 0 && h > 0;
					}
					if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7) || marker == 0xFF) { i += marker == 0xFF ? 1 : 2; continue; }
					i += 2 + ((d[i + 2] << 8) | d[i + 3]);
				}
			}
			return false;
		}

		internal override Object CloneInternal(Transform parent, bool worldPositionStays)
		{
			Texture2D copy = (Texture2D)base.CloneInternal(parent, worldPositionStays);
			copy._pixels = (Color[])_pixels.Clone();
			return copy;
		}
	}
}
