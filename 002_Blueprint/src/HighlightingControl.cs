/*
 * Makes chosen scene objects flash between two colours by adding a CompoundObjectController, and
 * stops the flashing by destroying that component and any HighlightableObject. highlight_objs
 * records every object this instance has highlighted; add and delete keep it in step, and it stops
 * an object from being added twice. A separate _toBeInvalid list collects objects during a motion.
 * InvaliAfterMotion then un-highlights them all and empties the list, while AfterMotionClear only
 * empties it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 根据不同的类型对GameObject对象进行闪烁处理
/// 高亮控制、包括添加控制脚本和取消高亮
/// </summary>
public class HighlightingControl : MonoBehaviour {
	
	/// <summary>
	/// An object is in this list exactly while this class has added a controller to it and not yet
	/// deleted it.
	/// </summary>
	public List<GameObject> highlight_objs = new List<GameObject>();//用来记录改动过颜色的对象
	public bool isHighlighting = true;
    private ArrayList _toBeInvalid = new ArrayList();
	
	/// <summary>
	/// 清除高亮
	/// </summary>
	public void clear()
	{
		for (int i = 0; i < highlight_objs.Count; i++) {
			Destroy (highlight_objs[i].gameObject.GetComponent<CompoundObjectController>());
			Destroy (highlight_objs[i].gameObject.GetComponent<HighlightableObject>());
		}
		// Unity's Destroy takes effect at the end of the frame, but the list is emptied at once,
		// so new adds can be made right away.
		highlight_objs.Clear ();
	}

    /// <summary>
    /// 在操作执行完毕后，添加高亮;InvaliAfterMotion在运动操作后，让以上所有去掉高亮、不相干的对象的高亮取消
    /// </summary>
    /// <param name="al"></param>
    public void AfterMotionAdd(ArrayList al)
    {
        for (int i = 0; i < al.Count; i++)
        {
            // The IndexOf check keeps each object in the pending list only once. Items that are
            // not GameObjects fail at the cast.
            if (this._toBeInvalid.IndexOf((GameObject)al[i]) == -1)
            {
                _toBeInvalid.Add((GameObject)al[i]);
            }
        }
    }

    public void InvaliAfterMotion()
    {
        for (int i = 0; i < this._toBeInvalid.Count; i++)
        {
            delete((GameObject)_toBeInvalid[i]);
        }
        _toBeInvalid.Clear();
    }
    
	/// <summary>
    /// 清空已经移动过的对象列表
    /// </summary>
    public void AfterMotionClear()
    {
        _toBeInvalid.Clear();
    }

	/// <summary>
	/// 进行单个GameObject的颜色闪烁处理，默认是从红到黄
	/// </summary>
	/// <param name="obj">GameObject对象</param>
	public void add (GameObject obj)
	{
		// A second add for an object that is already highlighted does nothing, so its original
		// colours stay.
		if(highlight_objs.Contains(obj))
		{
			return;
		}
		highlight_objs.Add(obj);
		obj.AddComponent<CompoundObjectController>();
		obj.GetComponent<CompoundObjectController>().flashingStartColor = Color.red;
		obj.GetComponent<CompoundObjectController>().flashingEndColor = Color.yellow;
	}
	
	public void add(GameObject obj, Color startColor, Color endColor)
	{
		if(highlight_objs.Contains(obj))
		{
			return;
		}
		highlight_objs.Add(obj);
		obj.AddComponent<CompoundObjectController>();
		obj.GetComponent<CompoundObjectController>().flashingStartColor = startColor;
		obj.GetComponent<CompoundObjectController>().flashingEndColor = endColor;
	}
	
	/// <summary>
	/// 删除GameObject的颜色闪烁设置
	/// </summary>
	/// <param name="obj">GameObject对象</param>
	public void delete (GameObject obj)
	{
		Destroy (obj.gameObject.GetComponent<CompoundObjectController>());
		Destroy (obj.gameObject.GetComponent<HighlightableObject>());
		highlight_objs.Remove (obj);
	}

	/// <summary>
	/// 对ArrayList里面的对象进行颜色设置
	/// </summary>
	/// <param name="my_choose">ArrayList放GameObject对象</param>
	/// <param name="is_highlighting">是否设置高亮标记</param>
	public void ReflectionFunc(ArrayList my_choose, bool is_highlighting, Color startcolor, Color endColor)
	{
		for (int i = 0; i < my_choose.Count; i++) {
			// Only objects whose state differs from is_highlighting change. For example, with
			// {A,B} where only A is highlighted and true is passed, B is added with the given
			// colours and A keeps its old colours.
			if(!highlight_objs.Contains((GameObject)my_choose[i]))
			{
				if(is_highlighting){
					add((GameObject)my_choose[i], startcolor, endColor);
				}
			}
			else
			{
				if(!is_highlighting){
					delete ((GameObject)my_choose[i]);
				}
			}
		}
	}

    /// <summary>
    /// 对ArrayList中的对象进行取消颜色闪烁的处理
    /// </summary>
    /// <param name="my_choose"></param>
    public void ReflectionFunc2(ArrayList my_choose)
    {
        for (int i = 0; i < my_choose.Count; i++)
        {
            // Only objects already recorded are un-highlighted; the others in the list are
            // skipped.
            if (highlight_objs.Contains((GameObject)my_choose[i]))
            {
                delete((GameObject)my_choose[i]);
            }
        }
    }
}
