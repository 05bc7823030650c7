/*
 * Scene component through which the motion steps reach the platform's state recorder and picture
 * store by name, without a compile-time reference: the steps find it with FindObjectOfType on the
 * type named "ReflectionManager" and call these methods by reflection. ReflectionAddState records
 * a state in MotionPlatformData.stateControlManager; the picture methods check, size, show, hide
 * and queue for hiding the pictures of PictureControler.Picture.
 */
using System.Collections;
using UnityEngine;
using Motion.MotionPlatform;

public class ReflectionManager : MonoBehaviour
{
    /// <summary>
    /// 添加状态：表格名、行号、状态类ID、状态值、状态参数
    /// </summary>
    public void ReflectionAddState(string excel_name, int table_row, string state_id, string state_value, Hashtable state_para)
    {
        MotionPlatformData.stateControlManager.AddState(excel_name, table_row, state_id, state_value, state_para);
    }

    /// <summary>
    /// 检查图片能否加载，能则按比例登记
    /// </summary>
    public bool ReflectionPicCheck(string pic_name, float pic_rate)
    {
        return PictureControler.Picture.PicCheck(pic_name, pic_rate);
    }

    /// <summary>
    /// 设置图片的缩放比例
    /// </summary>
    public void ReflectionPicSetRate(string pic_name, float pic_rate)
    {
        PictureControler.Picture.SetRate(pic_name, pic_rate);
    }

    /// <summary>
    /// 图片在本组运动结束后失活
    /// </summary>
    public void ReflectionPicAfterMotionAdd(string pic_name)
    {
        PictureControler.Picture.AfterMotionAdd(pic_name);
    }

    /// <summary>
    /// 显示图片
    /// </summary>
    public void ReflectionPictureValid(string pic_name)
    {
        PictureControler.Picture.SetValid(pic_name);
    }

    /// <summary>
    /// 隐藏图片
    /// </summary>
    public void ReflectionPictureInvalid(string pic_name)
    {
        PictureControler.Picture.SetInvalid(pic_name);
    }
}
