/*
 * Fades selected scene objects by setting the alpha of their materials from a slider in a
 * draggable IMGUI window, and swaps in a transparent shader while they are faded. setGroup makes a
 * list of objects the current selection and caches each object's original shaders, and tran then
 * applies the stored alpha to a list. my_total_G and my_total_sha are parallel lists, so index i
 * of one always matches index i of the other. setGroup must see an object before tran makes a
 * skinned mesh on it opaque, because that path looks up the object's index in my_total_G. clear
 * and the window's reset button restore objects to their cached shaders, and the motion queue
 * reapplies opacity after an animation.
 */
using UnityEngine;
using System.Collections;

public class Transparent : MonoBehaviour 
{
	/// <summary>
	/// Static flag that other code toggles. OnGUI draws the window only while it is true, and the
	/// close button sets it to false.
	/// </summary>
	public static bool show;

	/// <summary>
	/// Alpha that tran applies, in the range 0 to 1. oldValue holds the value from the previous GUI
	/// pass so that changes can be detected.
	/// </summary>
	float hSliderValue;
	float oldValue;

	Texture2D tex_tran;
	/// <summary>
	/// Window position and size, which are clamped to the screen inside drawWindow.
	/// </summary>
	Rect Tra_Window = new Rect(200,125,250,100);

	/// <summary>
	/// my_tran_G holds the objects the slider currently drives. my_total_G collects every object
	/// selected since the last reset, with no duplicates.
	/// </summary>
	public ArrayList my_tran_G = new ArrayList();
	public ArrayList my_total_G = new ArrayList();
	public System.Collections.Generic.IList<System.Collections.Generic.IList<Shader>> my_choose_sha = new System.Collections.Generic.List<System.Collections.Generic.IList<Shader>>();
	/// <summary>
	/// Original shaders for each object, in material order, at the same index as the object in
	/// my_total_G.
	/// </summary>
	public System.Collections.Generic.IList<System.Collections.Generic.IList<Shader>> my_total_sha = new System.Collections.Generic.List<System.Collections.Generic.IList<Shader>>();

    /// <summary>
    /// 缓存解决Motion之后透明被破坏问题
    /// </summary>
    ArrayList _toBeInvalid = new ArrayList();

	void Start () 
	{
		hSliderValue = 1.0f;
		oldValue = 1.0f;
		tex_tran = FuncPara.tex_tran;
	}

	void Update () 
	{

	}

	/// <summary>
	/// Gives every object in my_total_G material 0's colour with alpha 1 on all of its materials,
	/// restores the cached shaders, then empties all four lists.
	/// </summary>
	public void clear()
	{
		Debug.Log("Clear");
        for (int i = 0; i < my_total_G.Count; i++)
        {
            if (((GameObject)my_total_G[i]).GetComponent<SkinnedMeshRenderer>() != null)
            {
                Color temp = ((GameObject)my_total_G[i]).GetComponent<SkinnedMeshRenderer>().materials[0].color;
                temp.a = 1.0f;
                for (int m = 0; m < ((GameObject)my_total_G[i]).GetComponent<SkinnedMeshRenderer>().materials.Length; m++)
                {
                    ((GameObject)my_total_G[i]).GetComponent<SkinnedMeshRenderer>().materials[m].SetColor("_Color", temp);
                    ((GameObject)my_total_G[i]).GetComponent<SkinnedMeshRenderer>().materials[m].shader = my_total_sha[i][m];
                }
            }
            else
            {
                Color temp = ((GameObject)my_total_G[i]).GetComponent<Renderer>().materials[0].color;
                temp.a = 1.0f;
                for (int m = 0; m < ((GameObject)my_total_G[i]).GetComponent<Renderer>().materials.Length; m++)
                {
                    ((GameObject)my_total_G[i]).GetComponent<Renderer>().materials[m].SetColor("_Color", temp);
                    ((GameObject)my_total_G[i]).GetComponent<Renderer>().materials[m].shader = my_total_sha[i][m];
                }
            }
        }
        // The lists are emptied only after the loop, because the loop reads my_total_sha by index.
        my_total_G.Clear();
        my_tran_G.Clear();
        my_choose_sha.Clear();
        my_total_sha.Clear();
		hSliderValue = oldValue = 1.0f;
	}

    /// <summary>
    /// Queues objects for restoring after an animation. IndexOf returning -1 means the object is
    /// not queued yet, so duplicates are skipped.
    /// </summary>
    public void AfterMotionAdd(ArrayList al)
    {
        for (int i = 0; i < al.Count; i++)
        {
            if (_toBeInvalid.IndexOf((GameObject)al[i]) == -1)
            {
                _toBeInvalid.Add((GameObject)al[i]);
            }
        }
    }

    /// <summary>
    /// Sets alpha to 1 before calling tran, so the queued objects go back to opaque with their
    /// cached shaders. Then the queue is emptied.
    /// </summary>
    public void InvaliAfterMotion()
    {
        setTran(1.0f);
        tran(_toBeInvalid);
        _toBeInvalid.Clear();
    }

    public void AfterMotionClear()
    {
        _toBeInvalid.Clear();
    }

	/// <summary>
	/// Only stores the alpha. Nothing visible changes until tran runs.
	/// </summary>
	public void setTran(float tmp_a)
	{
		hSliderValue = tmp_a;
	}

	/// <summary>
	/// Replaces the current selection but only adds to the collected total. Shaders are cached the
	/// first time an object is seen. For example, if A is selected and faded and then A and B are
	/// selected, A keeps its original opaque shaders in my_total_sha and only B's shaders are
	/// added.
	/// </summary>
	public void setGroup(ArrayList target)
	{
		my_tran_G.Clear();
		my_choose_sha.Clear();
		for (int i = 0; i < target.Count; i++)
		{
			if(!my_tran_G.Contains(target[i]))
			{
				my_tran_G.Add(target[i]);
				System.Collections.Generic.IList<Shader> shaders = new System.Collections.Generic.List<Shader>();
				GameObject temp = (GameObject)target[i];
				for (int m = 0; m < temp.GetComponent<Renderer>().materials.Length; m++)
				{
					shaders.Add(temp.GetComponent<Renderer>().materials[m].shader);
				}
				my_choose_sha.Add(shaders);
			}
			
			if(!my_total_G.Contains(target[i]))
			{
				my_total_G.Add(target[i]);
                System.Collections.Generic.IList<Shader> shaders = new System.Collections.Generic.List<Shader>();
				GameObject temp = (GameObject)target[i];
                if (temp.GetComponent<SkinnedMeshRenderer>() != null)
                {
                    for (int m = 0; m < temp.GetComponent<SkinnedMeshRenderer>().materials.Length; m++)
                    {
                        shaders.Add(temp.GetComponent<SkinnedMeshRenderer>().materials[m].shader);
                    }
                }
                else
                {
                    for (int m = 0; m < temp.GetComponent<Renderer>().materials.Length; m++)
                    {
                        shaders.Add(temp.GetComponent<Renderer>().materials[m].shader);
                    }
                }
				my_total_sha.Add(shaders);
			}
		}
	}

	/// <summary>
	/// For each material, copies its colour and swaps in the alpha value. Below 0.99 the material
	/// gets Transparent/Diffuse. For example, 0.5 fades the material to half, while 0.995 counts as
	/// opaque and is written as 1.
	/// </summary>
	public void tran(ArrayList target)
	{
		if (target.Count > 0)
		{
			for (int i = 0; i < target.Count; i++)
			{
                GameObject temp = (GameObject)target[i];

                if (temp.GetComponent<SkinnedMeshRenderer>() != null)
                {
                    for (int m = 0; m < ((GameObject)target[i]).GetComponent<SkinnedMeshRenderer>().materials.Length; m++)
                    {
                        tmp_Color = ((GameObject)target[i]).GetComponent<SkinnedMeshRenderer>().materials[m].color;
                        tmp_Color.a = hSliderValue;
                        if (tmp_Color.a < 0.99f)
                        {
                            ((GameObject)target[i]).GetComponent<SkinnedMeshRenderer>().materials[m].shader = Shader.Find("Transparent/Diffuse");
                            ((GameObject)target[i]).GetComponent<SkinnedMeshRenderer>().materials[m].SetColor("_Color", tmp_Color);
                        }
                        else
                        {
                            tmp_Color.a = 1.0f;
                            ((GameObject)target[i]).GetComponent<SkinnedMeshRenderer>().materials[m].SetColor("_Color", tmp_Color);
                            // Finds the object's slot in my_total_G so the original shader for
                            // material m can be restored.
                            int index = my_total_G.IndexOf((GameObject)target[i]);
                            ((GameObject)target[i]).GetComponent<SkinnedMeshRenderer>().materials[m].shader = my_total_sha[index][m];
                        }
                    }
                }
                else
                {
                    for (int m = 0; m < ((GameObject)target[i]).GetComponent<Renderer>().materials.Length; m++)
                    {
                        tmp_Color = ((GameObject)target[i]).GetComponent<Renderer>().materials[m].color;
                        tmp_Color.a = hSliderValue;
                        if (tmp_Color.a < 0.99f)
                        {
                            ((GameObject)target[i]).GetComponent<Renderer>().materials[m].shader = Shader.Find("Transparent/Diffuse");
                            ((GameObject)target[i]).GetComponent<Renderer>().materials[m].SetColor("_Color", tmp_Color);
                        }
                        else
                        {
                            tmp_Color.a = 1.0f;
                            ((GameObject)target[i]).GetComponent<Renderer>().materials[m].SetColor("_Color", tmp_Color);
                            int index = my_total_G.IndexOf((GameObject)target[i]);
                            if (index >= 0)
                            {
                                ((GameObject)target[i]).GetComponent<Renderer>().materials[m].shader = my_total_sha[index][m];
                            }
                        }
                    }
                }
			}
		}
	}

	/// <summary>
	/// Draws the window contents each GUI pass: the reset button, the slider, the close button,
	/// then clamping and dragging.
	/// </summary>
	private void drawWindow(int WindowID)
	{
		if (GUI.Button(new Rect(20, 20, 54, 66), new GUIContent(string.Empty, tex_tran, "透明全反")))
		{
			// The reset button restores every collected object to opaque with its original shader.
			// my_total_G is then rebuilt from the current selection only.
			for (int i = 0; i < my_total_G.Count; i++)
			{
				Color temp = ((GameObject)my_total_G[i]).GetComponent<Renderer>().materials[0].color;
				temp.a = 1.0f;
				for (int m = 0; m < ((GameObject)my_total_G[i]).GetComponent<Renderer>().materials.Length; m++)
				{
					((GameObject)my_total_G[i]).GetComponent<Renderer>().materials[m].SetColor("_Color", temp);
					((GameObject)my_total_G[i]).GetComponent<Renderer>().materials[m].shader = my_total_sha[i][m];
				}
			}
			my_total_G.Clear();
			my_total_sha.Clear();
            
			for (int j = 0; j < my_tran_G.Count; j++)
			{
				if(!my_total_G.Contains((GameObject)my_tran_G[j]))
				{
					my_total_G.Add((GameObject)my_tran_G[j]);
					System.Collections.Generic.IList<Shader> shaders = new System.Collections.Generic.List<Shader>();
					for (int m = 0; m < ((GameObject)my_tran_G[j]).GetComponent<Renderer>().materials.Length; m++)
					{
						shaders.Add(((GameObject)my_tran_G[j]).GetComponent<Renderer>().materials[m].shader);
					}
					my_total_sha.Add(shaders);
				}
			}

			// Both values are set to 1 so that the comparison after the slider sees no change in
			// this pass.
			hSliderValue = oldValue = 1.0f;
			
		}

		hSliderValue = GUI.HorizontalSlider(new Rect(80, 45, 160, 30), hSliderValue, 0.0f, 1.0f);

		// Materials are rewritten only when the slider has actually moved.
		if (oldValue != hSliderValue)
		{
			tran(my_tran_G);
		}

		oldValue = hSliderValue;

		if (GUI.Button(new Rect(224, 0, 26, 26), string.Empty, FuncPara.tree_close))
		{
			show = false;
		}

		/// <summary>
		/// 窗口超出界面处理
		/// </summary>
		if (Tra_Window.x <= 0) { Tra_Window.x = 0; }
		if (Tra_Window.y <= 0) { Tra_Window.y = 0; }
		// For example, with a screen 1024 wide and a window 250 wide, x is capped at 774.
		if (Tra_Window.x >= Screen.width - Tra_Window.width) { Tra_Window.x = Screen.width - Tra_Window.width; }
		if (Tra_Window.y >= Screen.height - Tra_Window.height) { Tra_Window.y = Screen.height - Tra_Window.height; }

		// Called last so the buttons and slider get their clicks first, and the rest of the window
		// acts as the drag handle.
		GUI.DragWindow();
	}
	
	void OnGUI()
	{	
		// The skin applies only while this window is drawn. Setting it back to null returns later
		// GUI code to the default skin.
		GUI.skin = FuncPara.defaultSkin;
		
		if (show)
		{
			// Uses fixed window id 1115. Storing the returned rect is what keeps a drag in place.
			Tra_Window = GUI.Window(1115, Tra_Window, drawWindow, string.Empty);
		}

		GUI.skin = null;
	}

	/// <summary>
	/// Scratch colour that tran reuses for each material.
	/// </summary>
	Color tmp_Color;


	/// <summary>
	/// 动作前后窗口操作
	/// </summary>
	public void ReflectionFunc(float alpha1, ArrayList choose_tmp, ArrayList my_choose, float alpha2)
	{
		// Applies alpha1 to the previous selection, makes my_choose the new selection, then
		// applies alpha2 to it. setGroup has to run before the second tran so the new objects are
		// cached in my_total_G.
		setTran(alpha1);
		tran (choose_tmp);
		setGroup (my_choose);
		setTran(alpha2);
		tran (my_choose);
	}

	public void ReflectionFunc2(float alpha1, ArrayList my_choose)
	{
		// Applies alpha1 to the given list without changing the selection or the shader caches.
		setTran (alpha1);
		tran (my_choose);
	}
}
