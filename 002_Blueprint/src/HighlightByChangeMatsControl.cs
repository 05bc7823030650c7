/*
 * Makes registered objects blink by switching their renderers between their original materials and
 * given highlight materials every 0.2 s. The registry of objects, both material sets and timers is
 * static, so the add, delete and clear calls can be made without an instance. Blinking advances
 * only while an instance's Update runs, and every active instance adds the frame time again, so
 * two instances blink twice as fast. Delete and clear put back the original materials and drop the
 * object from all three dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using Expression.impl;
using DG.Tweening;

/// <summary>
/// 改变物体材质颜色
/// </summary>
public class HighlightByChangeMatsControl : MonoBehaviour
{

    // 记录修改物体 原始Mats
    private static Dictionary<GameObject, Material[]> OBJ_OldMats_Dic = new Dictionary<GameObject, Material[]>();
    // 记录将要替换的颜色
    private static Dictionary<GameObject, Material[]> OBJ_ColorMats_Dic = new Dictionary<GameObject, Material[]>();
    /// <summary>
    /// Time into each object's blink cycle; it is kept within 0 to 0.4 s by the reset in Update.
    /// </summary>
    private static Dictionary<GameObject, float> OBJ_time = new Dictionary<GameObject, float>();   
    private float changeSpaceTime = 0.2f;
    

    // Use this for initialization
    void Start()
    {
        
    }

    /// <summary>
    /// 向改变颜色列表中添加改变对象
    /// </summary>
    /// <param name="tmpOBJ"></param>
    /// <param name="colorMaterials"></param>
    public static void AddHighlightOBJ(GameObject tmpOBJ, Material[] colorMaterials)
    {
        // A repeated add for the same object is ignored, so its first highlight materials and its
        // original materials stay in use.
        if (!OBJ_OldMats_Dic.ContainsKey(tmpOBJ))
        {
            Material[] oldmaterials = tmpOBJ.GetComponent<Renderer>().materials;
            OBJ_OldMats_Dic.Add(tmpOBJ, oldmaterials);
            OBJ_ColorMats_Dic.Add(tmpOBJ, colorMaterials);
            OBJ_time.Add(tmpOBJ, 0);
        }
    }


    /// <summary>
    /// 去掉指定物体颜色
    /// </summary>
    /// <param name="tmpOBJ"></param>
    public static void DeleteHigglightOBJ(GameObject tmpOBJ)
    {
        if (OBJ_OldMats_Dic.ContainsKey(tmpOBJ))
        {
            // Restores the materials saved when the object was added, even if it was in its
            // highlight phase.
            tmpOBJ.GetComponent<Renderer>().materials = OBJ_OldMats_Dic[tmpOBJ];
            OBJ_OldMats_Dic.Remove(tmpOBJ);
            OBJ_ColorMats_Dic.Remove(tmpOBJ);
            OBJ_time.Remove(tmpOBJ);
        }
    }

    /// <summary>
    /// 去掉显示颜色的物体
    /// </summary>
    public static void ClearHighLightOBJ()
    {
        // Iterates over a copy of the keys, because removing entries while enumerating the
        // dictionary itself would throw.
        List<GameObject> list = new List<GameObject>(OBJ_ColorMats_Dic.Keys);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].GetComponent<Renderer>().materials = OBJ_OldMats_Dic[list[i]];
            OBJ_OldMats_Dic.Remove(list[i]);
            OBJ_ColorMats_Dic.Remove(list[i]);
            OBJ_time.Remove(list[i]);
        }
    }

    /// <summary>
    /// 突出物体颜色
    /// </summary>
    void Update()
    {
        if (OBJ_ColorMats_Dic.Count > 0)
        {
            List<GameObject> list = new List<GameObject>(OBJ_ColorMats_Dic.Keys);
            for (int i = 0; i < OBJ_ColorMats_Dic.Count; i++)
            {
                OBJ_time[list[i]] += Time.deltaTime;
                // The cycle runs like this: from 0 to 0.2 s the original materials show, from 0.2
                // to 0.4 s the highlight materials show, and at 0.4 s the timer goes back to 0.
                if (OBJ_time[list[i]] >= 2 * changeSpaceTime)
                {
                    OBJ_time[list[i]] = 0;
                }
                if (OBJ_time[list[i]] < changeSpaceTime)
                {
                    list[i].GetComponent<Renderer>().materials = OBJ_OldMats_Dic[list[i]];
                }
                else if (OBJ_time[list[i]] >= changeSpaceTime)
                {
                    list[i].GetComponent<Renderer>().materials = OBJ_ColorMats_Dic[list[i]];
                }
            }
        }
    }

}
