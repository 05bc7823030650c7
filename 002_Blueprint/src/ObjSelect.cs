/*
 * Per-part component that turns hover and left clicks into ChooseGroup calls while the pick dialog
 * is open. Entering highlights the part, and leaving restores it unless it is picked. A click
 * toggles the part in my_choose, with Slice limited to parts enabled in TreeStructure and Rotate
 * ending the dialog at once.
 */
using UnityEngine;

public class ObjSelect : MonoBehaviour
{
	ChooseGroup chooseGroup;
    TreeStructure tree;
	public bool selected=false;

    // Use this for initialization
    void Start()
    {
        chooseGroup = FuncPara.Main_GameObject.GetComponent<ChooseGroup>();
        tree = FuncPara.Main_GameObject.GetComponent<TreeStructure>();
    }

    // Update is called once per frame
    void Update()
    {
		// selected is true only while the cursor is over this part's collider, and ChooseGroup
		// clears it while the cursor is over the dialog.
		if(Input.GetMouseButtonDown(0)&&selected){
            if (!(chooseGroup.my_choose.Contains(this.gameObject)))
            {
                if (ChooseGroup.show && ChooseGroup.cmd == "Slice")
                {
                    for (int i = 0; i < tree.objs.Length; i++)
                    {
                        // Matches by GameObject name against tree.objs, and slice_enable at the
                        // same index must be true.
                        if (tree.objs[i] == this.gameObject.name && tree.slice_enable[i] == true)
                        {
                            chooseGroup.pick_in(this.gameObject);
                            break;
                        }
                    }
                }
                else if (ChooseGroup.show)
                {
                    chooseGroup.pick_in(this.gameObject);
                }
                // In Rotate mode the click first goes through pick_in above; this block then sets
                // FuncPara.cen, undoes every highlight and closes the dialog.
                if (ChooseGroup.show && ChooseGroup.cmd == "Rotate")
                {
                    FuncPara.cen = this.gameObject;
                    ChooseGroup.show = false;
                    ChooseGroup.cmd = string.Empty;
                    if (chooseGroup.my_choose.Count > 0)
                    {
                        for (int i = 0; i < chooseGroup.my_choose.Count; i++)
                        {
                            chooseGroup.restore2((GameObject)chooseGroup.my_choose[i]);
                        }
                    }
                    chooseGroup.my_choose.Clear();
                    selected = false;
                }
            }
            else if (ChooseGroup.show)
            {
                chooseGroup.pick_remove(this.gameObject);
            }
		}
    }
	void OnMouseEnter(){
		if (ChooseGroup.show) {
			selected=true;
			chooseGroup.set_red2(this.gameObject);
		}
	}
	void OnMouseExit(){
		if (ChooseGroup.show) {
			selected=false;
			// Picked parts stay red after the cursor leaves.
			if (!(chooseGroup.my_choose.Contains(this.gameObject))) {
				chooseGroup.restore2(this.gameObject);
			}
		}
	}
}
