/*
 * Shows a named movie in a draggable IMGUI window, with a top bar holding a close button and a
 * bottom bar holding a play/pause toggle. StartPlayMovie must run before anything is drawn. It
 * loads or reuses the clip from a static cache shared by all instances, sizes the window, sets
 * looping and wires the clip's sound to an AudioSource on this object. It then raises the flag
 * that OnGUI checks before drawing. CloseMovie stops the movie and lowers that flag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Blueprint.extension.Tools
{
    public class VedioPlay : MonoBehaviour
    {
        private Texture2D    _texBG;
        private Texture2D _texPlay;
        private Texture2D _texPause;
        private Texture2D _texClose;
        private Texture2D _texUP;
        private Texture2D _texDOWN;

        private     Rect        _movieWindowRect;
        private     Rect        _movieRect;
        private     MovieTexture _movieTexture;
        /// <summary>
        /// Clips are cached by name across all instances, so each is loaded from Resources at most
        /// once; a name without a matching asset caches null.
        /// </summary>
        public static Dictionary<string, MovieTexture>  _movieTexDic = new Dictionary<string, MovieTexture>();
        GUIStyle _guistyleBG = new GUIStyle();
        GUIStyle _guistylePlay=new GUIStyle();
        GUIStyle _guistylePause=new GUIStyle();
        GUIStyle _guistyleClose=new GUIStyle();
        private     bool _showMovie= false;
        // Use this for initialization
        void        Awake()
        {
            // The two bar textures are drawn directly, while background, play, pause and close
            // become style backgrounds so the buttons show only their image.
            _texBG      = (Texture2D)Resources.Load("_Blueprint/VedioTexture/背景");
            _texPlay    = (Texture2D)Resources.Load("_Blueprint/VedioTexture/播放按钮");
            _texPause   = (Texture2D)Resources.Load("_Blueprint/VedioTexture/暂停按钮");
            _texClose   = (Texture2D)Resources.Load("_Blueprint/VedioTexture/关闭按钮");
            _texUP      = (Texture2D)Resources.Load("_Blueprint/VedioTexture/上");
            _texDOWN    = (Texture2D)Resources.Load("_Blueprint/VedioTexture/下");
            _guistyleBG.normal.background    = _texBG;
            _guistylePlay.normal.background  = _texPlay;                       
            _guistylePause.normal.background = _texPause;                       
            _guistyleClose.normal.background = _texClose;
            // StartPlayMovie replaces this with the caller's rectangle.
            _movieRect      = new Rect(100, 100, 320, 240);
        }

        void        OnGUI()
        {
            if (_showMovie)
                _movieWindowRect = GUI.Window(11011, _movieWindowRect, DrawWindow, string.Empty, _guistyleBG);
        }

        void        DrawWindow(int id)
        {
            // Coordinates here are relative to the window; the movie fills a rectangle of the size
            // passed to StartPlayMovie, beneath the bars drawn next.
            GUI.DrawTexture(new Rect(0, 0, _movieRect.width, _movieRect.height),_movieTexture);
            #region Up
            GUI.DrawTexture(new Rect(0, 0, _movieWindowRect.width, 35),_texUP);    
            // The close button is 10 by 10 pixels, 20 pixels from the right edge, inside the
            // 35-pixel top bar.
            if (GUI.Button(new Rect(_movieWindowRect.width- 20, 12, 10, 10), string.Empty, _guistyleClose))
                CloseMovie();
            #endregion
            #region DOWN
            GUI.DrawTexture(new Rect(0, _movieWindowRect.height - 65, _movieWindowRect.width, 65), _texDOWN);
            if (!_movieTexture.isPlaying)
            {
                // With a 240-pixel window the bottom bar spans 175 to 240, and this 40-pixel
                // button sits from 187 to 227.
                if (GUI.Button(new Rect(12, _movieWindowRect.height - 53, 40, 40), string.Empty, _guistylePlay))
                {
                    _movieTexture.Play();
                    this.gameObject.GetComponent<AudioSource>().Play();
                }
            }
            else
            {
                if (GUI.Button(new Rect(12, _movieWindowRect.height - 53, 40, 40), string.Empty, _guistylePause))
                {
                    _movieTexture.Pause();
                    this.gameObject.GetComponent<AudioSource>().Pause();
                }
            }
            #endregion            
            // Called last so the buttons above take their clicks first, while a press anywhere
            // else on the window starts a drag.
            GUI.DragWindow();
        }

        public      void    StartPlayMovie(string movieName,Rect windowRect,bool loop)
        {
            if (!_movieTexDic.ContainsKey(movieName))
                _movieTexDic.Add(movieName, (MovieTexture)Resources.Load("_Blueprint/Vedio/"+movieName));

            _movieTexture       = _movieTexDic[movieName];
            _movieRect          = windowRect;
            _movieWindowRect    = windowRect;
            _movieTexture.loop  = loop;
            // The AudioListener and AudioSource are added only if missing, so repeated calls reuse
            // them.
            if (this.gameObject.GetComponent<AudioListener>()==null)
                this.gameObject.AddComponent<AudioListener>();
            if (this.gameObject.GetComponent<AudioSource>() == null)
                this.gameObject.AddComponent<AudioSource>();            
            this.gameObject.GetComponent<AudioSource>().clip = _movieTexture.audioClip;
            this.gameObject.GetComponent<AudioSource>().loop = loop;
            // A clip that is already playing is left running rather than restarted.
            if (!_movieTexture.isPlaying)
            { 
                _movieTexture.Play();
                this.gameObject.GetComponent<AudioSource>().Play();
            }
            _showMovie = true;
        }

        public      void    CloseMovie()
        {
            // Guards calls made before any movie has been started.
            if (_movieTexture != null)
                _movieTexture.Stop();
            AudioSource audioSource = this.gameObject.GetComponent<AudioSource>();
            if (audioSource != null)
                audioSource.Stop();
            _showMovie = false;
        }
    }
}
