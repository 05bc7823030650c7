/*
 * Lays out a page of the case introduction: the text is broken into rows no wider than the text
 * area (measured with computeText at contentFontSize), one row per line break at least, and the
 * text area is placed under the subtitle, edgeDistance in from the board's 910-unit text column.
 */
using UnityEngine;

public partial class CaseIntro : MonoBehaviour
{
    /// <summary>
    /// 文字排版：按宽度分行存入contentList，并设置文字显示区域（窗口内坐标）
    /// </summary>
    private static void StringFormat(string content, float max_width, ref Rect info_rect, ref Rect window_rect)
    {
        contentList.Clear();
        if (content != null && content != string.Empty)
        {
            foreach (string paragraph in content.Replace("\r", string.Empty).Split('\n'))
            {
                string line = string.Empty;
                foreach (char c in paragraph)
                {
                    computeText.text = line + c;
                    if (line != string.Empty && computeText.GetScreenRect().width > max_width)
                    {
                        contentList.Add(line);
                        line = c.ToString();
                    }
                    else
                    {
                        line += c;
                    }
                }
                contentList.Add(line);
            }
            computeText.text = string.Empty;
        }
        // 标题（y = 66 * blackboardScale + 20，高titleFontSize + 20）下方
        info_rect = new Rect(80 * blackboardScale + edgeDistance, 66 * blackboardScale + 20 + titleFontSize + 20, max_width, rowSpacing * contentList.Count);
    }
}
