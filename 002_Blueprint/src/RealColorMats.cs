/*
 * Switches listed scene objects between their own materials and flat colour materials. Start
 * builds the spreadsheet path from the project name, and Initial reads its Color sheet. For each
 * listed object it stores the current materials and resolves the colour materials from Resources
 * into a shared cache. ChangeRealColor flips the static isReal flag and assigns one set or the
 * other; Initial calls it once when the configuration asks for colour.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Blueprint.Data;
using Motion.MotionPlatform;

public class RealColorMats : MonoBehaviour
{
    string filpath;
    Dictionary<GameObject, List<string>> realMatsName = new Dictionary<GameObject, List<string>>();
    Dictionary<GameObject, List<Material>> realMatsMat = new Dictionary<GameObject, List<Material>>();
    Dictionary<GameObject, List<string>> colorMats = new Dictionary<GameObject, List<string>>();
    /// <summary>
    /// Colour materials cached by name, loaded from Resources/_Sketch/Color_Material and shared by
    /// every object that lists the same name.
    /// </summary>
    Dictionary<string, Material> allColorMats = new Dictionary<string, Material>();
    /// <summary>
    /// Static, so every instance shares the mode; it starts true, and each ChangeRealColor call
    /// flips it before applying materials.
    /// </summary>
    public static bool isReal = true;


    void Start()
    {
        filpath = Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/真实彩色材质.xls";
        Initial();
    }

    /// <summary>
    /// Each row holds an object name, '#'-separated real material names and '#'-separated colour
    /// material names. A missing object or renderer stops reading the remaining rows, while wrong
    /// counts or names are only logged.
    /// </summary>
    void Initial()
    {
        realMatsName.Clear();
        realMatsMat.Clear();
        colorMats.Clear();
        if (!File.Exists(filpath))
        {
            Debug.LogWarning(filpath + "文件不存在，如果要启用真实彩色材质切换功能，请填写该表格！");
            return;
        }
        NewExcelOperator excelOperator = new NewExcelOperator();
        BlueTable table = excelOperator.ExcelReader(filpath, "Color");
        if (table == null || table.RowCount == 0)
        {
            return;
        }
        for (int k = 0; k < table.RowCount; k++)
        {

            BlueTableRow row = table[k];
            GameObject go = GameObject.Find(row[0].ToString());
            if (go == null)
            {
                Debug.LogError(row[0].ToString() + "物体在场景中不存在");
                return;
            }
            if (go.GetComponent<Renderer>() == null)
            {
                Debug.LogError(row[0].ToString() + "物体为空物体，无材质");
                return;
            }
            List<string> mats = new List<string>();
            List<Material> realmats = new List<Material>();
            // Renderer.materials returns per-renderer instances whose names end in " (Instance)",
            // so the suffix is stripped before comparing with the sheet. The instances themselves
            // are kept for restoring later.
            for (int i = 0; i < go.GetComponent<Renderer>().materials.Length; i++)
            {
                string matName = go.GetComponent<Renderer>().materials[i].name;
                matName = matName.Replace(" (Instance)", string.Empty);
                mats.Add(matName);
                realmats.Add(go.GetComponent<Renderer>().materials[i]);
            }
            string[] temp = row[1].ToString().Split('#');
            if (temp.Length != mats.Count)
            {
                Debug.LogError(go.name + "真实材质个数填写错误");
            }
            for (int i = 0; i < temp.Length; i++)
            {
                if (!mats.Contains(temp[i].Replace(" (Instance)", string.Empty)))
                {
                    Debug.LogError(go.name + "真实材质不包含" + temp[i]);
                }
            }
            string[] materials = row[2].ToString().Split('#');
            if (materials.Length != mats.Count)
            {
                Debug.LogError(go.name + "彩色材质个数填写错误");
            }
            List<string> colormats = new List<string>();
            for (int i = 0; i < materials.Length; i++)
            {
                string colorMatName = materials[i];
                if (!allColorMats.ContainsKey(colorMatName))
                {
                    // Each colour name is loaded only once; a name that fails to load is left out
                    // of this object's list.
                    Material mat = (Material)Resources.Load("_Sketch/Color_Material/" + colorMatName);
                    if (mat != null)
                    {
                        allColorMats.Add(colorMatName, mat);
                        colormats.Add(colorMatName);
                    }
                    else
                    {
                        Debug.LogError("Resources/_Sketch/Color_Material目录下不存在材质球" + colorMatName);
                    }
                }
                else
                {
                    colormats.Add(colorMatName);
                }
            }
            // When the same object appears in several rows, only its first row is kept.
            if (!realMatsName.ContainsKey(go))
            {
                realMatsName.Add(go, mats);
                realMatsMat.Add(go, realmats);
                colorMats.Add(go, colormats);
            }
        }
        // isReal is set to true here to match the stored materials, so the call flips it to false
        // and applies the colour materials.
        isReal = true;
        if (!ConfigrationControl.IsRealMat)
        {
            ChangeRealColor();
        }
    }

    /// <summary>
    /// Reassigns whole material arrays: the stored instances in real mode, or a new array of cached
    /// colour materials in each object's listed order in colour mode.
    /// </summary>
    public void ChangeRealColor()
    {
        isReal = !isReal;
        if (isReal)
        {
            foreach (KeyValuePair<GameObject, List<string>> kvs in realMatsName)
            {
                Material[] mats = realMatsMat[kvs.Key].ToArray();
                kvs.Key.GetComponent<Renderer>().materials = mats;
            }
        }
        else
        {
            foreach (KeyValuePair<GameObject, List<string>> kvs in colorMats)
            {
                Material[] mats = new Material[kvs.Value.Count];
                for (int i = 0; i < kvs.Value.Count; i++)
                {
                    if (allColorMats.ContainsKey(kvs.Value[i]))
                    {
                        mats[i] = allColorMats[kvs.Value[i]];
                    }
                    else
                    {
                        Debug.LogError(kvs.Value[i] + "彩色材质球不存在");
                    }
                }
                kvs.Key.GetComponent<Renderer>().materials = mats;
            }
        }
    }
}
