/*
 * Plays an animated GIF on an object's renderer. Every frame is decoded into a Texture2D, and the
 * material's main texture is swapped each frame; stopping puts back the texture that was replaced.
 * Decoded frame lists are cached in a static dictionary keyed by path relative to
 * Application.dataPath and shared by all instances, and Awake preloads one file into it.
 * StartGIFOnOBJ picks the frames and speed, and Update then advances the frame from elapsed time.
 */
using UnityEngine;
using System.Drawing;
using System.Collections.Generic;
public class GIFOnOBJ : MonoBehaviour
{
    /// <summary>
    /// Seconds since the last StartGIFOnOBJ call; it is reset to zero there, so each play starts
    /// from frame 0.
    /// </summary>
    private float _mTime;
    /// <summary>
    /// Texture captured before the first play and restored when playback is stopped.
    /// </summary>
    private Texture _oldTex;
    private float _mSpeed;
    private bool _isGifING;
    private List<Texture2D> _mTexture2Ds = new List<Texture2D>();
    /// <summary>
    /// Shared by all instances, so a GIF path already decoded by any object is reused instead of
    /// being decoded again.
    /// </summary>
    public static Dictionary<string, List<Texture2D>> _gifDic = new Dictionary<string, List<Texture2D>>();

    private void Awake()
    {
        //防止因为加载图片出现第一次卡顿情况
        Image gif;
        string gifPath = @"/Resources/_Sketch/Texture/2.gif";
        if (!_gifDic.ContainsKey(gifPath))
        {
            // Image.FromFile reads from disk under Application.dataPath, so the file must exist
            // there at run time.
            gif = Image.FromFile(Application.dataPath + gifPath);
            _mTexture2Ds = GifToTextureByCS(gif);
            _gifDic.Add(gifPath, _mTexture2Ds);
        }
    }

    /// <summary>
    /// 在物体上播放或停止Gif图片
    /// </summary>
    /// <param name="tmpGifName">Gif图片名</param>
    /// <param name="tmpPlay">是否播放</param>
    /// <param name="tmpSpeed">播放速度</param>
    public void StartGIFOnOBJ(string tmpGifName, bool tmpPlay, float tmpSpeed)
    {
        _mTime = 0.0f;
        _mSpeed = tmpSpeed;

        // Captured only once, so a later play does not mistake a GIF frame for the original
        // texture.
        if (_oldTex == null)
        {
            _oldTex = gameObject.GetComponent<Renderer>().material.mainTexture;
        }

        if (tmpPlay == true)
        {
            Image gif;
            if (_gifDic.ContainsKey(tmpGifName))
            {
                _mTexture2Ds = _gifDic[tmpGifName];
            }
            else
            {
                gif = Image.FromFile(Application.dataPath + tmpGifName);
                _mTexture2Ds = GifToTextureByCS(gif);
                _gifDic.Add(tmpGifName, _mTexture2Ds);
            }
            _isGifING = true;
        }
        else
        {
            _isGifING = false;
            gameObject.GetComponent<Renderer>().material.mainTexture = _oldTex;
        }
    }
    void Update()
    {
        if (_isGifING)
        {
            _mTime += Time.deltaTime;

            // Frame index is elapsed time times frames per second, wrapped by the frame count. For
            // example, speed 10 and 0.35 s give frame 3; with 8 frames, 0.85 s gives 8 % 8 = 0 and
            // the loop restarts.
            int frame = (int)(_mTime * _mSpeed) % _mTexture2Ds.Count;

            gameObject.GetComponent<Renderer>().material.mainTexture = _mTexture2Ds[frame];
        }
    }
    private List<Texture2D> GifToTextureByCS(System.Drawing.Image image)
    {
        /*注意 1：名是在Assets目录下，这样打包后才能找到文件。
		      2: Gif导入橙子，Gif的Alpha通道丢失了，所以GIF的每帧图加了白色背景。*/
        List<Texture2D> textures = null;
        if (image != null)
        {
            textures = new List<Texture2D>();
            // The first frame dimension is used both for counting and for selecting frames.
            System.Drawing.Imaging.FrameDimension fd = new System.Drawing.Imaging.FrameDimension(image.FrameDimensionsList[0]);
            int frameCount = image.GetFrameCount(fd);
            Debug.Log("GifToTextureByCS /*framCount*/:" + frameCount);
            for (int i = 0; i < frameCount; i++)
            {
                image.SelectActiveFrame(fd, i);
                var newBitMap = new Bitmap(image.Width, image.Height);
                // Drawing the active frame into a fresh bitmap of the image size gives a plain
                // bitmap to read with GetPixel.
                System.Drawing.Graphics.FromImage(newBitMap).DrawImage(image, System.Drawing.Point.Empty);

                Texture2D t2d = new Texture2D(newBitMap.Width, newBitMap.Height);
                for (int pixelX = 0; pixelX < newBitMap.Width; pixelX++)
                {
                    for (int pixelY = 0; pixelY < newBitMap.Height; pixelY++)
                    {
                        System.Drawing.Color c = newBitMap.GetPixel(pixelX, pixelY);
                        // Flips rows, because System.Drawing counts y from the top and Texture2D
                        // from the bottom; with height 100, source row 0 goes to row 99.
                        t2d.SetPixel(pixelX, newBitMap.Height - 1 - pixelY, new Color32(c.R, c.G, c.B, c.A));
                    }
                }
                // Apply uploads the pixels set above to the texture.
                t2d.Apply();
                textures.Add(t2d);
            }
        }
        // Returns null when image is null.
        return textures;
    }
}
