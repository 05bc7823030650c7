/*
 * Keeps one shared list of objects that have flashing highlight components, and adds or removes
 * those components for one object or for it and all its descendants. add attaches a
 * CompoundObjectController with the two flash colours and records the object; delete destroys that
 * controller and a HighlightableObject and drops the record.
 */
using System.Collections.Generic;
using UnityEngine;

public class Blueprint_HighlightingControl
{
    /// <summary>
    /// Created lazily by GetInstance on the first call and reused after that.
    /// </summary>
    private static Blueprint_HighlightingControl _instance = null;

    List<GameObject> highlight_objs = new List<GameObject>();

    public static Blueprint_HighlightingControl GetInstance()
    {
        if (_instance == null)
        {
            _instance = new Blueprint_HighlightingControl();
        }
        return _instance;
    }
    public void add(GameObject obj,Color startColor,Color endColor,bool isRecursion)
    {
        List<GameObject> objList = new List<GameObject>();
        if(isRecursion == true)
        {
            TransformRecursion(obj.transform, objList);
        }
        else
        {
            objList.Add(obj);
        }
        for (int i = 0; i < objList.Count; i++)
        {
            obj = objList[i];
            // Stops at the first object that is already tracked, so the objects after it in the
            // list stay unchanged.
            if(highlight_objs.Contains(obj) == true)
            {
                return;
            }
            highlight_objs.Add(obj);
            obj.AddComponent<CompoundObjectController>();
            obj.GetComponent<CompoundObjectController>().flashingStartColor = startColor;
            obj.GetComponent<CompoundObjectController>().flashingEndColor = endColor;
        }
        
    }
    public void delete(GameObject obj,bool isRecursion)
    {
        List<GameObject> objList = new List<GameObject>();
        if (isRecursion == true)
        {
            TransformRecursion(obj.transform, objList);
        }
        else
        {
            objList.Add(obj);
        }
        for (int i = 0; i < objList.Count; i++)
        {
            obj = objList[i];
            // Stops at the first object that is not tracked. Object.Destroy removes the components
            // at the end of the current frame.
            if (highlight_objs.Contains(obj) == false)
            {
                return;
            }
            Object.Destroy(obj.gameObject.GetComponent<CompoundObjectController>());
            Object.Destroy(obj.gameObject.GetComponent<HighlightableObject>());
            highlight_objs.Remove(obj);
        }
        
    }
    /// <summary>
    /// 递归
    /// </summary>
    /// <param name="aimTrans">要遍历的父物体</param>
    /// <param name="nameList">存储所有物体</param>
    void TransformRecursion(Transform aimTrans, List<GameObject> nameList)
    {
        // Adds the parent before recursing, so the list is in depth-first pre-order with the
        // starting object first.
        nameList.Add(aimTrans.gameObject);
        if (aimTrans.childCount > 0)
        {
            foreach (Transform p in aimTrans)
            {
                TransformRecursion(p, nameList);
            }
        }
    }
}
