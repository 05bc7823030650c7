/*
 * Builds a Motion_HighLightByChangeMats from one script row. Column 3 names the object, column 4
 * gives the highlight material, and column 5 says whether to add or remove the highlight.
 * Materials are loaded with Resources.Load from the _Sketch folder of MotionPlatformData.projectName. The
 * old and new material names and the flag are packed into valueList, the motion is queued, and in
 * editor CreateState mode one state entry is sent through the ReflectionManager. An object not in
 * the scene, a material not found, a bad slot index or a material cell of more than two entries
 * is logged and the row returns false; other input problems are only logged.
 */
using System.Collections.Generic;
using Blueprint.Data;
using UnityEngine;
using System.Collections;

namespace Motion.MotionPlatform
{
    public class Motion_Program_HighLightByChangeMats : IMotionFunctionInfo
    {
        public Motion_Program_HighLightByChangeMats()
        {
        }

        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Motion_HighLightByChangeMats motion_Program = new Motion_HighLightByChangeMats();
            Hashtable valueList = new Hashtable();
            string obj_name= data_row[3].ToString();
			motion_Program.highlightOBJ = GameObject.Find(obj_name);
            if(motion_Program.highlightOBJ == null) 
            {
                Debug.LogError("切换材质高亮里面物体" + obj_name + "在场景中不存在");
                return false;
            }
			// One entry, such as Red, is a single material name. Two entries, such as 1,Red, are a
			// material slot index followed by a material name.
			string[] mats_names = data_row[4].ToString().Split(',');
            if(mats_names.Length == 1)
            {
				// The folder check only logs. Resources.Load still runs and yields null when the
				// asset is not found.
				if(!System.IO.Directory.Exists(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件"))
                {
                    Debug.LogError(MotionPlatformData.projectName + "目录下不存在_材质及预制件文件夹");
                }
				Material material = (Material)UnityEngine.Resources.Load("_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件/" + mats_names[0]);
                Material[] materials = {material};
                motion_Program.colorMaterials = materials;
            }
            else if(mats_names.Length == 2)
            {
				if (!System.IO.Directory.Exists(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件"))
                {
					Debug.LogError(MotionPlatformData.projectName + "目录下不存在_材质及预制件文件夹");
                }
				Material material = (Material)UnityEngine.Resources.Load("_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件/" + mats_names[1]);
				// Renderer.materials hands back an array that can be edited without touching the
				// renderer. For 1,Red, slot 1 becomes Red and the other slots keep the object's
				// current materials. An index that is not a number or past the object's slots leaves
				// no array.
				Material[] materials = motion_Program.highlightOBJ.GetComponent<Renderer>().materials;
                int slot;
                if (int.TryParse(mats_names[0], out slot) && slot >= 0 && slot < materials.Length)
                {
                    materials[slot] = material;
                    motion_Program.colorMaterials = materials;
                }
            }
			// A material not found leaves a null in the array; a bad slot index or more than two
			// entries leave no array.
			if(motion_Program.colorMaterials == null || System.Array.IndexOf(motion_Program.colorMaterials, null) >= 0)
			{
				Debug.LogError("切换材质高亮里面材质" + data_row[4].ToString() + "不存在或填写错误");
				return false;
			}
			
			motion_Program.isHighlight = false;
			// Any text other than true, in any case, leaves isHighlight false, which makes Init
			// remove the highlight.
			if(data_row[5].ToString().ToLower() == "true")
			{
				motion_Program.isHighlight = true;
			}
			// Joins the current material names with commas, for example Body,Glass, so the editor
			// state records what was on the object before.
			string oldMatNames = motion_Program.highlightOBJ.GetComponent<Renderer>().materials[0].name;
			for(int i=1;i<motion_Program.highlightOBJ.GetComponent<Renderer>().materials.Length;i++)
			{
				oldMatNames = oldMatNames +","+ motion_Program.highlightOBJ.GetComponent<Renderer>().materials[i].name;
			}
			valueList.Add("OldMats", oldMatNames);
			string newMatsNames = motion_Program.colorMaterials[0].name;
			for(int i=1;i<motion_Program.colorMaterials.Length;i++)
			{
				newMatsNames = newMatsNames +","+ motion_Program.colorMaterials[i].name;
			}
			valueList.Add("NewMats", newMatsNames);
			valueList.Add("IsHighlight", motion_Program.isHighlight);
			motion_list.Add(motion_Program); 

			if(Motion_Data.isEditor&&(MotionPlatformData.currentMotion == MotionPlatformState.CreateState))
			{
				System.Type type=Motion_TypeGet.MotionTypeGet("ReflectionManager");
				// The ReflectionManager instance is found by type name once and cached in
				// MotionPlatformData for later rows.
				if(MotionPlatformData.st_ReflectionManager==null && type!=null)
				{
					MotionPlatformData.st_ReflectionManager = (MonoBehaviour)UnityEngine.Object.FindObjectOfType(type);
				}
				// Unity's object test fails for a null or destroyed manager as well as for an
				// unknown type, and in that case no state is sent.
				if(MotionPlatformData.st_ReflectionManager && type!=null)
				{
					System.Reflection.MethodInfo method=type.GetMethod("ReflectionAddState");
					System.Reflection.BindingFlags flags=System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.Public;
					object[] parameters=new object[]{MotionPlatformData.excelName,MotionPlatformData.mainRowNumber+2,"State_HighlightByChangeMats",motion_Program.highlightOBJ.name,valueList};
					method.Invoke(MotionPlatformData.st_ReflectionManager,flags,System.Type.DefaultBinder,parameters,null);
			    }
			}

            return true;
		}
    }
}
