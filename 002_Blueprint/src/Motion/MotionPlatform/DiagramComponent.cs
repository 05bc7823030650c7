/*
 * Holds one chart's settings, each as a parsed value beside the raw text it came from, plus one
 * polygon edge for scanline filling. ToString joins only the raw strings and Thickness with '&' in
 * a fixed order. Clone copies every field into a fresh instance whose Tex still refers to the same
 * texture object. PlaneEdge keeps the edge's lower endpoint and its change in x per unit of y, so
 * XValue can give the crossing x for any row.
 */
using UnityEngine;

namespace Motion.MotionPlatform
{
    public class DiagramComponent
    {
        public string WindowName = string.Empty;
        public string ID = string.Empty;
        public Texture2D Tex;

        public string RectStr = string.Empty;
        public float Frequency = 0.1f;
        public string FrequencyStr = string.Empty;

        public Color LineColor = Color.red;
        public string ColorStr = "red";

        public string FormulaStr = string.Empty;
        public float Horizon = 1f;
        public string HorizonStr = string.Empty;

        public float Vertical = 1f;
        public string VerticalStr = string.Empty;

        public float TotalTime = 1f;
        public string TotalTimeStr = string.Empty;

        public float InitTime = 0;

        public string InitTimeStr = string.Empty;

        public string VarName = string.Empty;
        public string ExpName = string.Empty;

        public string SetVar = string.Empty;

        public string SetVarStr = string.Empty;

        public int Thickness;

        public DiagramComponent(string window_name, string id, Texture2D tex)
        {
            WindowName = window_name;
            ID = id;
            Tex = tex;
        }

        /// <summary>
        /// Twelve parts in this order: window, id, rect, frequency, total time, init time, formula,
        /// horizon, vertical, colour, thickness, set-var. The float values, LineColor, VarName,
        /// ExpName and SetVar are left out, so only the raw forms travel in this string.
        /// </summary>
        public override string ToString()
        {
            return WindowName + "&" + ID + "&" + RectStr + "&" +
                   FrequencyStr + "&" + TotalTimeStr + "&" + InitTimeStr + "&" + FormulaStr + "&" + HorizonStr + "&" + VerticalStr + "&"
                + ColorStr + "&" + Thickness.ToString() + "&" + SetVarStr;
        }

        public DiagramComponent Clone()
        {
            DiagramComponent cloneObj = new DiagramComponent(WindowName, ID, Tex);
            cloneObj.RectStr = RectStr;
            cloneObj.Frequency = Frequency;
            cloneObj.FrequencyStr = FrequencyStr;
            cloneObj.LineColor = LineColor;
            cloneObj.ColorStr = ColorStr;
            cloneObj.Thickness = Thickness;
            cloneObj.FormulaStr = FormulaStr;
            cloneObj.Horizon = Horizon;
            cloneObj.HorizonStr = HorizonStr;
            cloneObj.Vertical = Vertical;
            cloneObj.VerticalStr = VerticalStr;
            cloneObj.TotalTime = TotalTime;
            cloneObj.TotalTimeStr = TotalTimeStr;
            cloneObj.InitTime = InitTime;
            cloneObj.InitTimeStr = InitTimeStr;
            cloneObj.VarName = VarName;
            cloneObj.ExpName = ExpName;
            cloneObj.SetVar = SetVar;
            cloneObj.SetVarStr = SetVarStr;
            return cloneObj;
        }
    }

    public struct PlaneEdge
    {
        public int ymin;
        public int ymax;

        private float dx;
        public int x0;
        public int x1;

        /// <summary>
        /// Orders the endpoints by y so that x0 is the x at ymin; when both y values are equal, p1
        /// counts as the lower one. The slope needs no reordering, because swapping the endpoints
        /// flips both numerator and denominator: (2,0)-(6,4) and (6,4)-(2,0) both give dx 1.
        /// </summary>
        public PlaneEdge(int p1x, int p1y, int p2x, int p2y)
        {
            ymin = System.Math.Min(p1y, p2y);
            ymax = System.Math.Max(p1y, p2y);
            if (ymin == p1y)
            {
                x0 = p1x;
                x1 = p2x;
            }
            else
            {
                x0 = p2x;
                x1 = p1x;
            }

            if (ymax == ymin)
            {
                dx = 0;
            }
            else
            {
                dx = (p2x - p1x) / (float) (p2y - p1y);
            }
        }

        public bool IsHorizonEdge()
        {
            if (ymin == ymax) return true;
            else return false;
        }

        /// <summary>
        /// Interpolates linearly from the lower endpoint, and y is not clamped to [ymin, ymax]. For
        /// the edge (2,0)-(6,4), XValue(2) = 2 + 2 * 1 = 4; a horizontal edge always returns x0.
        /// </summary>
        public float XValue(int y)
        {
            return x0 + (y - ymin) * dx;
        }
    }
}
