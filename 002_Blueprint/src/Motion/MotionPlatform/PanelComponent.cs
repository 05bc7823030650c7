/*
 * Describes one control: its type, rectangle, text, six background slots, font settings, and its
 * slider, toolbar, length and scroll-view values. ToString flattens the string forms of these
 * settings into one '&'-joined record. IsDefault checks only the style strings and caches its
 * answer in IsDefaultStyle. Both constructors create AreaRectList, so it is never null after
 * construction.
 */
using Motion.MotionPlatform;
using System;
using System.Collections.Generic;
using UnityEngine;
//控件
namespace Motion.MotionPlatform
{
	public class PanelComponent
	{
		public PanelComponent()
		{
            this.AreaRectList = new List<Rect>();
		}

		/// <summary>
		/// Only this overload sets Name; the parameterless one leaves it as "None".
		/// </summary>
		public PanelComponent(string name)
		{
			this.Name = name;
           
            this.AreaRectList = new List<Rect>();
		}

		/// <summary>
		/// Returns true only when all six background slots and the four font strings are empty; the
		/// text, rectangle and slider settings do not affect the result. The result is also stored
		/// in IsDefaultStyle as a side effect.
		/// </summary>
		public bool IsDefault()
		{
			if (this.BackgroundStr[0] == string.Empty && this.BackgroundStr[1] == string.Empty && this.BackgroundStr[2] == string.Empty && this.BackgroundStr[3] == string.Empty && this.BackgroundStr[4] == string.Empty && this.BackgroundStr[5] == string.Empty && this.FontStr == string.Empty && this.FontStyle == string.Empty && this.FontSizeStr == string.Empty && this.FontAalignment == string.Empty)
			{
				this.IsDefaultStyle = true;
				return this.IsDefaultStyle;
			}
			this.IsDefaultStyle = false;
			return this.IsDefaultStyle;
		}

		/// <summary>
		/// Produces 20 fields in a fixed order, joined by 19 '&amp;' separators; FontSizeStr comes
		/// before FontStyle. The enum is written by its name. A null string field becomes empty,
		/// while a field that contains '&amp;' would shift the field positions of any later split.
		/// </summary>
		public override string ToString()
		{
			return string.Concat(new string[]
			{
				Convert.ToString(this.ComponentType),
				"&",
				this.RectStr,
				"&",
				this.TxtStr,
				"&",
				this.BackgroundStr[0],
				"&",
				this.BackgroundStr[1],
				"&",
				this.BackgroundStr[2],
				"&",
				this.BackgroundStr[3],
				"&",
				this.BackgroundStr[4],
				"&",
				this.BackgroundStr[5],
				"&",
				this.FontStr,
				"&",
				this.FontSizeStr,
				"&",
				this.FontStyle,
				"&",
				this.FontAalignment,
				"&",
				this.ToggleBool,
				"&",
				this.SliderValue,
				"&",
				this.SliderMin,
				"&",
				this.SliderMax,
                "&",
                this.ToolbarString,
                "&",
                this.MaxLengthStr,
                "&",
                this.ScrollViewRectString
			});
		}


        public string Name = "None";

        public GUIStyle Style = new GUIStyle();

        public GUIType ComponentType = GUIType.None;

        /// <summary>
        /// Starts in step with RectStr, and AddRect sets both at once, so the two values are kept
        /// together.
        /// </summary>
        public Rect RectValue = new Rect(0f, 0f, 100f, 100f);

        public string RectStr = "0,0,100,100";

        public string Txt = string.Empty;

        public string TxtStr = string.Empty;

        public string ChineseTxt = string.Empty;

        public string EnglishTxt = string.Empty;

        /// <summary>
        /// Must keep at least six entries, because IsDefault and ToString read indices 0 to 5.
        /// </summary>
        public string[] BackgroundStr = new string[]
        {
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty
        };

        public string FontStr = string.Empty;

        public string FontSizeStr = string.Empty;

        public string FontStyle = string.Empty;

        public string FontAalignment = string.Empty;

        public string ToggleBool = string.Empty;

        public float SliderMaxValue = 10f;

        public string SliderValue = string.Empty;

        public string SliderMin = string.Empty;

        public string SliderMax = string.Empty;

        public string[] ToolbarArray;

        public string ToolbarString = string.Empty;

        public float SliderMinValue;
        
        public int MaxLengthValue;
        public string MaxLengthStr = string.Empty;

        public bool IsDefaultStyle = true;

        public int AreaID;

        public List<Rect> AreaRectList;
        public Rect ScrollViewRect = new Rect(0f, 0f, 100f, 100f);
        public string ScrollViewRectString = string.Empty;
        public bool ShowVertical = true;
        public bool ShowHorizontal = true;
        public Rect OriginRect = new Rect(0f, 0f, 100f, 100f);

        public string btnResponse = string.Empty;//btn 绑定
        public string btnSetVaraible = string.Empty;//btn 设置
    }
}
