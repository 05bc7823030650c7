/*
 * Picture-in-picture camera window. It sits on the PiP camera object; a picture-in-picture step
 * hands it the screen corner, the size and the shape through RelectionSetPara, and it places the
 * camera's viewport there.
 */
using UnityEngine;

public class minmap : MonoBehaviour
{
    /// <summary>
    /// 屏幕位置：right_up、left_up、right_down、left_down、center
    /// </summary>
    public string position = "right_up";
    /// <summary>
    /// 画面宽度占屏幕宽度的比例
    /// </summary>
    public float circle = 0.3f;
    /// <summary>
    /// 画面高度占屏幕高度的比例，不大于0时与宽度比例相同
    /// </summary>
    public float circle2 = 0;
    /// <summary>
    /// 是否为正方形画面
    /// </summary>
    public bool isSquare = false;

    /// <summary>
    /// 画中画运动设置屏幕位置、大小及形状
    /// </summary>
    public void RelectionSetPara(string pos, float size, float size2, bool square)
    {
        position = pos;
        circle = size;
        circle2 = size2;
        isSquare = square;
        Camera cam = GetComponent<Camera>();
        if (cam != null)
        {
            cam.rect = ViewRect();
        }
    }

    // 根据位置和大小求相机的视口（0到1，原点在左下角）
    Rect ViewRect()
    {
        float w = circle;
        float h = circle2 > 0 ? circle2 : circle;
        if (isSquare)
        {
            h = w * Screen.width / Screen.height;
        }
        float x = 0, y = 0;
        switch (position)
        {
            case "right_up": x = 1 - w; y = 1 - h; break;
            case "left_up": x = 0; y = 1 - h; break;
            case "right_down": x = 1 - w; y = 0; break;
            case "left_down": x = 0; y = 0; break;
            case "center": x = (1 - w) / 2; y = (1 - h) / 2; break;
        }
        return new Rect(x, y, w, h);
    }
}
