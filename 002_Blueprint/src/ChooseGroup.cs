/*
 * Runs the pick-and-apply dialog for parts of the model. While show is true, ObjSelect and
 * SelectByRectangle call set_red2, restore2, pick_in and pick_remove to colour parts red and build
 * my_choose. The window's confirm button then restores the original materials and applies cmd
 * (Transparent, Slice, Hide or Show) to the picked parts. Hidden and shown parts are tracked in
 * my_hide_G and my_show_G, which hide_all, show_all and show_hide also use. initial must run
 * before any other call, because it creates the lists and reads the shared material and main
 * object from FuncPara.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChooseGroup : MonoBehaviour
{
	public static bool show = false;
	private string text;

    private Rect choose_Window = new Rect(200, 100, 350, 240);
	public Material mat_red;
	/// <summary>
	/// Parts the user has committed to; every entry is also in my_choose_G, which additionally
	/// holds parts that are only highlighted by hover or by the drag box.
	/// </summary>
	public ArrayList my_choose;

    /// <summary>
    /// my_choose_G, my_choose_mat and my_choose_sha are parallel lists: index i in each refers to
    /// the same highlighted part, its saved materials and their shaders, so entries must be added
    /// and removed together.
    /// </summary>
    public ArrayList my_choose_G;
    public IList<IList<Material>> my_choose_mat;
    public IList<IList<Shader>> my_choose_sha;
    private GameObject empty;
	private int hide_num;
	public ArrayList my_hide_G;

    private Dictionary<GameObject, bool> _isTransparent = new Dictionary<GameObject, bool>();
    /// <summary>
    /// Every part ever sent through the Transparent command, kept without duplicates so that
    /// trans_restore_all can reset them all in one call.
    /// </summary>
    private ArrayList _transparentObj = new ArrayList();
    /// <summary>
    /// Read by ObjSelect to decide how a click is handled, and set back to empty whenever the
    /// dialog closes.
    /// </summary>
    public static string cmd = string.Empty;
	private int show_num;
	public ArrayList my_show_G;

    SliceProgram st_Slice = null;
    Transparent st_Transparent = null;

    // Use this for initialization
    void Start()
    {
        initial();
    }

	/// <summary>
	/// Recreates the lists, so anything highlighted before a second call loses its saved materials
	/// and can no longer be restored.
	/// </summary>
	public void initial()
    {
		my_choose = new ArrayList();
        my_choose_G = new ArrayList();
        my_choose_mat = new List<IList<Material>>();
        my_choose_sha = new List<IList<Shader>>();
        mat_red = FuncPara.mat_red;
        empty = FuncPara.Main_GameObject;
        st_Slice = empty.GetComponent<SliceProgram>();

        my_hide_G = new ArrayList();
        my_show_G = new ArrayList();
        _isTransparent.Clear();
	}

	public void pick_in(GameObject obj)
    {
		// There is no duplicate check here; callers test my_choose.Contains first.
		my_choose.Add (obj);
		set_red2 (obj);
	}

	public void pick_remove(GameObject obj)
    {
		restore2 (obj);
		my_choose.Remove (obj);
	}

	/// <summary>
	/// Captures the part's current materials and shaders only the first time it is highlighted, so
	/// a part highlighted twice still restores to its look before it turned red. For example, a
	/// part with 2 materials stores 2 entries, and set_red then assigns an array holding mat_red
	/// twice.
	/// </summary>
	public void set_red2(GameObject obj)
    {
		if (!my_choose_G.Contains (obj))
        {
            my_choose_G.Add(obj);
            IList <Material> savedMaterials = new List<Material>();
            IList<Shader> savedShaders = new List<Shader>();
            for (int j = 0; j < obj.GetComponent<Renderer>().materials.Length; j++)
            {
                savedMaterials.Add(obj.GetComponent<Renderer>().materials[j]);
                savedShaders.Add(obj.GetComponent<Renderer>().materials[j].shader);
            }
            my_choose_mat.Add(savedMaterials);
            my_choose_sha.Add(savedShaders);
        }
		set_red (obj);
	}

	/// <summary>
	/// Does nothing for a part not in my_choose_G; otherwise it puts back the part's materials and
	/// drops the entries at its index from all three parallel lists.
	/// </summary>
	public void restore2(GameObject obj)
    {
		if (my_choose_G.Contains (obj))
        {
			restore (obj);
            int index = my_choose_G.IndexOf(obj);

            my_choose_G.RemoveAt(index);
            my_choose_mat.RemoveAt(index);
            my_choose_sha.RemoveAt(index);
		}
	}

	/// <summary>
	/// Expects obj to be in my_choose_G; otherwise IndexOf returns -1 and the list access throws.
	/// Besides reassigning the saved material objects, it writes each saved shader back onto them,
	/// so a shader change made on those same objects while highlighted is undone.
	/// </summary>
	public void restore(GameObject obj)
    {
        int index = my_choose_G.IndexOf(obj);
        Material[] restoredMaterials = new Material[my_choose_mat[index].Count];
        for (int i = 0; i < restoredMaterials.Length; i++)
        {
            restoredMaterials[i] = my_choose_mat[index][i];
            restoredMaterials[i].shader = my_choose_sha[index][i];
        }
        obj.GetComponent<Renderer>().materials = restoredMaterials;
    }
	public void set_red(GameObject obj)
    {
        int index = my_choose_G.IndexOf(obj);
		// The array has the same length as the saved material list, so the part keeps one material
		// slot per submesh.
		Material[] redMaterials = new Material[my_choose_mat[index].Count];
		for (int i=0;i<redMaterials.Length;i++) {
			redMaterials[i]=mat_red;
		}
        obj.GetComponent<Renderer>().materials = redMaterials;
	}

	void drawWindow(int id)
    {
		if (cmd == "Transparent") {
			text = "点选当前要透明的零件选完点击确定";		
		} else if (cmd == "Slice") {
			text = "点选当前要剖面的零件选完点击确定";
		} else if (cmd == "Hide") {
			text = "点选当前要隐藏的零件选完点击确定";		
		} else if (cmd == "Show") {
			text = "点选当前要显示的零件选完点击确定";
		}

		GUI.Label (new Rect (25, 25, 305, 120), text);
		if (GUI.Button (new Rect (25, 195, 80, 32), "确定"))
        {
			show = false;
			// Every picked part is returned to its original materials before the command runs, so
			// the Transparent branch reads the real alpha rather than mat_red's.
			if (my_choose.Count>0) {
				for (int i=0; i < my_choose.Count; i++) {
					restore2((GameObject)my_choose [i]);
				}
			}

			if (cmd == "Transparent")
            {
                //透明显示
                ArrayList translucentParts = new ArrayList();
                // Parts whose first material already has alpha below 1 are passed to tran after
                // setTran(1f); only then is the whole selection handed to setGroup and tran.
                for (int i = 0; i < my_choose.Count; i++)
                {
                    GameObject gb = (GameObject)my_choose[i];
                    if (gb.GetComponent<Renderer>().materials[0].color.a < 1f)
                    {
                        translucentParts.Add(gb);
                    }
                }
                if (st_Transparent == null)
                    st_Transparent = empty.GetComponent<Transparent>();
                st_Transparent.setTran(1f);
                st_Transparent.tran(translucentParts);
                st_Transparent.setGroup(my_choose);
                st_Transparent.setTran(1f);
                st_Transparent.tran(my_choose);

                foreach(GameObject obj in my_choose)
                {
                    if(!_transparentObj.Contains(obj))
                    {
                        _transparentObj.Add(obj);
                    }
                }

                Transparent.show = true;
                my_choose.Clear();
            }
            else if (cmd == "Slice")
            {
				if (st_Slice == null)
                    st_Slice = empty.GetComponent<SliceProgram>();
                // Picked parts are appended to SectionObj before SubjointInitialize is called.
                foreach (System.Object gb in my_choose)
                {
                    st_Slice.SectionObj.Add((GameObject)gb);
                }
                st_Slice.SubjointInitialize();
                my_choose.Clear();
            }
            else if (cmd == "Hide")
            {
                hide(my_choose);
				hide_set_Group(my_choose);
                my_choose.Clear();
            }
            else if (cmd == "Show")
            {
                // show_set_Group must run before shows, because shows enables only what is in
                // my_show_G and first disables everything still in my_hide_G.
                show_set_Group(my_choose);
                shows(my_choose);
                my_choose.Clear();
            }

            cmd = string.Empty;
        }
		if (GUI.Button(new Rect(245, 195, 80, 32), "取消"))
        {
            show = false;
            if (my_choose.Count>0) {
				for (int i=0; i < my_choose.Count; i++) {
					restore2((GameObject)my_choose [i]);
				}
			}
            my_choose.Clear();
            cmd = string.Empty;
        }
		// Keeps the window on screen; for example, with a 1024-pixel-wide screen and this
		// 350-pixel window, x is held at 674 at most.
		if (choose_Window.x < 0)
        {
			choose_Window.x = 0;
		}
		if (choose_Window.y < 0)
        {
			choose_Window.y = 0;
		}
		if (choose_Window.x > Screen.width - choose_Window.width)
        {
			choose_Window.x = Screen.width - choose_Window.width;
		}
		if (choose_Window.y > Screen.height - choose_Window.height)
        {
			choose_Window.y = Screen.height - choose_Window.height;
		}
		GUI.DragWindow ();
	}
	void OnGUI()
    {
        GUI.skin = FuncPara.defaultSkin;
        // The dialog is not drawn during Rotate, where ObjSelect ends the pick on the first click.
        if(show && cmd!="Rotate")
        {
		choose_Window = GUI.Window (1116, choose_Window, drawWindow,"");
		// Input.mousePosition has its origin at the bottom left while GUI rects use the top left,
		// so y is flipped; on a 768-pixel screen, mouse y 700 becomes GUI y 68. While the cursor
		// is over the window, selected is cleared on highlighted parts so that a click on a button
		// is not also taken as a click on a part.
		if (choose_Window.Contains (new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y))) {
				for (int i=0; i < my_choose_G.Count; i++) {
					GameObject gb=(GameObject)my_choose_G [i];
					if (gb.GetComponent<ObjSelect>().selected) {
						gb.GetComponent<ObjSelect>().selected = false;
					}
				}
			}
		}
        GUI.skin = null;
    }
	void Update()
    {
		if (Input.GetKeyDown (KeyCode.P)) {
		}
	}
	/// <summary>
	/// Disables the renderer and, when present, the collider, so the part is neither drawn nor
	/// reached by mouse events; my_hide_G and my_show_G are left unchanged.
	/// </summary>
	public void hide(ArrayList target)
    {
		hide_num = target.Count;

		for (int i =0; i<hide_num; i++)
        {	
			GameObject part =(GameObject)target[i];
			part.gameObject.GetComponent<Renderer>().enabled = false;
			if (part.GetComponent<Collider>()!=null) {
				part.GetComponent<Collider>().enabled=false;
			}
		}
	}
	/// <summary>
	/// Only updates the lists: each target goes into my_hide_G once and out of my_show_G, while
	/// hide does the rendering.
	/// </summary>
	public void hide_set_Group(ArrayList target)
    {
		hide_num = target.Count;

		for (int i =0; i<hide_num; i++)
        {	
			if(!my_hide_G.Contains(target[i]))
			{
				my_hide_G.Add(target[i]);
			}
			if(my_show_G.Contains(target[i]))
			{
				my_show_G.Remove(target[i]);
			}
		}
	}

	/// <summary>
	/// Rebuilds visibility from the lists: every part in my_hide_G is disabled first, then every
	/// part in my_show_G is enabled, so a part in both lists ends up visible.
	/// </summary>
	public void shows(ArrayList target)
    {
		int hide_show_num=my_hide_G.Count;
		for (int i =0; i<hide_show_num; i++)
        {	
			GameObject part =(GameObject)my_hide_G[i];
			part.gameObject.GetComponent<Renderer>().enabled = false;
			if (part.GetComponent<Collider>()!=null)
            {
				part.GetComponent<Collider>().enabled=false;
			}
		}

		int show_num = my_show_G.Count;
		for (int i =0; i < show_num; i++)
        {
			GameObject part =(GameObject)my_show_G[i];
			part.gameObject.GetComponent<Renderer>().enabled = true;
			if (part.GetComponent<Collider>()!=null)
            {
				part.GetComponent<Collider>().enabled=true;
			}
		}
	}
	
	/// <summary>
	/// Mirror of hide_set_Group: each target goes into my_show_G once and out of my_hide_G.
	/// </summary>
	public void show_set_Group(ArrayList target){
		show_num = target.Count;
		
		for (int i =0; i<show_num; i++)
        {	
			if(!my_show_G.Contains(target[i]))
			{
				my_show_G.Add(target[i]);
			}
			if(my_hide_G.Contains(target[i]))
			{
				my_hide_G.Remove(target[i]);
			}
		}
	}

	/// <summary>
	/// Swaps what is drawn, hiding my_show_G parts and showing my_hide_G parts, while both lists
	/// keep their contents.
	/// </summary>
	public void show_hide()
    {
		for (int i =0; i<my_show_G.Count; i++)
        {	
			GameObject part =(GameObject)my_show_G[i];
			part.gameObject.GetComponent<Renderer>().enabled = false;
			if (part.GetComponent<Collider>()!=null)
            {
				part.GetComponent<Collider>().enabled = false;
			}
		}

		for (int i =0; i<my_hide_G.Count; i++)
        {	
			GameObject part =(GameObject)my_hide_G[i];
			part.gameObject.GetComponent<Renderer>().enabled = true;
			if (part.GetComponent<Collider>()!=null)
            {
				part.GetComponent<Collider>().enabled=true;
			}
		}
	}
	
	/// <summary>
	/// Copies the hidden parts into my_show_G; shows disables them through my_hide_G and then
	/// re-enables them through my_show_G, leaving them visible, and the hidden list is emptied
	/// afterwards.
	/// </summary>
	public void show_all()
    {
		for (int i =0;i<my_hide_G.Count;i++)
        {
			my_show_G.Add(my_hide_G[i]);
		}
		shows(my_hide_G);
		my_hide_G.Clear();
	}
	
	public void hide_all()
    {
		for (int i=0;i<my_show_G.Count;i++)
        {
			my_hide_G.Add(my_show_G[i]);
		}
		// hide walks my_show_G before it is cleared; those parts now live only in my_hide_G.
		hide(my_show_G);
		my_show_G.Clear();
	}

    /// <summary>
    /// Passes every recorded transparent part to tran after setTran(1f), then forgets them.
    /// </summary>
    public void trans_restore_all()
    {
        if (st_Transparent == null)
            st_Transparent = empty.GetComponent<Transparent>();
        st_Transparent.setTran(1f);
        st_Transparent.tran(_transparentObj);
        _transparentObj.Clear();
    }

}
