/*
 * Keeps the start pose of the tools listed in the task's Tools.xls so they can be put back later.
 * Load reads each tool's name, position and angles from the sheet, finds the object in the scene
 * and builds a ToolsReset tree for it, taking every descendant's pose from the scene as it is at
 * load time. Roots and descendants all go into the flat ToolsCenter dictionary keyed by object
 * name. PositionReset can therefore reset any of them by name and restores that node's subtree
 * parent first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.Data;
using Motion.MotionPlatform.Tools;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// One node of a saved pose tree: the scene transform, its parent at load time, the world
    /// position and Euler angles to restore, and nodes for its direct children.
    /// </summary>
    public class ToolsReset
    {
        public List<ToolsReset> ChildList;
        public string Name
        { get; set; }
        public Transform Trans
        { get; set; }
        public Transform Parent
        { get; set; }
        public Vector3 Position
        { get; set; }
        public Vector3 EulerAngle
        { get; set; }

        public ToolsReset()
        {
            Name = "";
            Trans = null;
            Parent = null;
            Position = Vector3.zero;
            EulerAngle = Vector3.zero;
            ChildList = new List<ToolsReset>();
        }
    }

    public class ToolsManager
    {
        /// <summary>
        /// Flat lookup of every loaded node by object name. When a name repeats, only one node is
        /// kept; the others are reachable only through their parent's ChildList.
        /// </summary>
        public Dictionary<string, ToolsReset> ToolsCenter
            = new Dictionary<string, ToolsReset>();

        /// <summary>
        /// 加载Tools.xls，创建工具，并将它们的位置和旋转信息读取进来
        /// </summary>
        public void Load()
        {
            string filepath = MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/Tools.xls";
            if (System.IO.File.Exists(filepath))
            {
                // Reloading discards previous entries; when the file is missing, the old entries
                // stay untouched.
                ToolsCenter.Clear();
                NewExcelOperator excelopr = new NewExcelOperator();
                BlueTable toolstable = excelopr.ExcelReader(filepath, "Tools", "A", "C");
                if (toolstable != null)
                {
                    string trans_name;
                    string[] sItemPos, sItemRot;
                    Transform itemtrans;
                    Vector3 itemPos, itemEul;
                    for (int i = 0; i < toolstable.RowCount; i++)
                    {
                        trans_name = toolstable[i][0].ToString();
                        try
                        {
                            // A name GameObject.Find cannot match makes .transform throw; that row
                            // is logged and skipped, and the remaining rows still load.
                            itemtrans = GameObject.Find(trans_name).transform;
                        }
                        catch
                        {
                            Debug.LogError("Tools.xls表格中" + trans_name + "在场景中不存在，请检查！");
                            continue;
                        }
                        //位置信息解析
                        sItemPos = toolstable[i][1].ToString().Split(new char[] { ',', '，' });
                        itemPos = new Vector3(0, 0, 0);
                        // Components are assigned one by one, so a partly bad value keeps what
                        // parsed and leaves the rest zero. For "1,2", x=1 and y=2 are set, then
                        // index 2 throws, leaving z=0. The log reports row i + 2, so table row 0
                        // appears as sheet row 2.
                        try
                        {
                            itemPos.x = float.Parse(sItemPos[0]);
                            itemPos.y = float.Parse(sItemPos[1]);
                            itemPos.z = float.Parse(sItemPos[2]);
                        }
                        catch
                        {
                            Debug.LogError(MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/Tools.xls表中（" + (i + 2) + ", B）位置信息格式错误！");
                        }
                        //旋转角信息解析
                        sItemRot = toolstable[i][2].ToString().Split(new char[] { ',', '，' });
                        itemEul = new Vector3(0, 0, 0);
                        try
                        {
                            itemEul.x = float.Parse(sItemRot[0]);
                            itemEul.y = float.Parse(sItemRot[1]);
                            itemEul.z = float.Parse(sItemRot[2]);
                        }
                        catch
                        {
                            Debug.LogError(MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/Tools.xls表中（" + (i + 2) + ", C）角度信息错误！");
                        }
                        // A name seen before, from an earlier row or as a descendant of an earlier
                        // tool, only gets its stored pose replaced; its transform and children are
                        // kept.
                        if (ToolsCenter.ContainsKey(trans_name))
                        {
                            ToolsCenter[trans_name].Position = itemPos;
                            ToolsCenter[trans_name].EulerAngle = itemEul;
                        }
                        else
                        {
                            ToolsReset tmp = new ToolsReset();
                            tmp.Name = trans_name;
                            tmp.Trans = itemtrans;
                            tmp.Position = itemPos;
                            tmp.EulerAngle = itemEul;
                            tmp.Parent = itemtrans.parent;
                            if (itemtrans.childCount > 0)
                            {
                                ChildLoad(itemtrans, tmp);
                            }
                            // The key can exist here only because ChildLoad just registered a
                            // descendant with the tool's own name; in that case the tool node
                            // itself is not registered.
                            if (ToolsCenter.ContainsKey(trans_name))
                            {
                                Debug.LogError(trans_name + "的子物体中有与其重名的物体，请用相关工具检查！");
                            }
                            else
                            {
                                ToolsCenter.Add(trans_name, tmp);
                            }
                        }
                    }
                }
            }
            else
            {
                Debug.LogWarning("Tools.xls表格不存在，如果要使用工具返回功能，请创建该表格，否则运行过程中会报错！");
            }
        }

        /// <summary>
        /// 初始化工具位置子物体功能
        /// </summary>
        /// <param name="parent_trans"></param>
        /// <param name="parent_data"></param>
        private void ChildLoad(Transform parent_trans, ToolsReset parent_data)
        {
            // Each child's subtree is registered before the child itself, so with nested duplicate
            // names the deepest object claims the name in ToolsCenter, while every node still
            // appears in its parent's ChildList.
            foreach (Transform t in parent_trans)
            {
                ToolsReset child_data = new ToolsReset();
                child_data.Name = t.name;
                child_data.Trans = t;
                child_data.Position = t.position;
                child_data.EulerAngle = t.eulerAngles;
                child_data.Parent = t.parent;
                if (t.childCount > 0)
                {
                    ChildLoad(t, child_data);
                }
                parent_data.ChildList.Add(child_data);
                if (ToolsCenter.ContainsKey(t.name))
                {
                    Debug.LogError(t.name + "的子物体中有与其重名的物体，请用相关工具检查！");
                }
                else
                {
                    ToolsCenter.Add(t.name, child_data);
                }
            }
        }
        /// <summary>
        /// 获取某个工具的本源位置和旋转角度，实现其位置的重置
        /// </summary>
        /// <param name="trans_name">需要重置位置的工具名字</param>
        public void PositionReset(string trans_name)
        {
            // The dictionary indexer throws KeyNotFoundException for a name that Load did not
            // register.
            ToolsCenter[trans_name].Trans.position = ToolsCenter[trans_name].Position;
            ToolsCenter[trans_name].Trans.eulerAngles = ToolsCenter[trans_name].EulerAngle;

            // Children are reset after their parent because moving the parent carries them along;
            // writing their saved world values afterwards puts each one back exactly.
            if (ToolsCenter[trans_name].ChildList.Count > 0)
            {
                for (int i = 0; i < ToolsCenter[trans_name].ChildList.Count; i++)
                {
                    ChildReset(ToolsCenter[trans_name].ChildList[i]);
                }
            }
        }

        private void ChildReset(ToolsReset parent_data)
        {
            parent_data.Trans.position = parent_data.Position;
            parent_data.Trans.eulerAngles = parent_data.EulerAngle;

            if (parent_data.ChildList.Count > 0)
            {
                for (int i = 0; i < parent_data.ChildList.Count; i++)
                {
                    ChildReset(parent_data.ChildList[i]);
                }
            }
        }
        /// <summary>
        /// 遍历子物体位置字典
        /// </summary>
        public void DicTraverse()
        {
            List<string> keyList = new List<string>();
            foreach (var key in ToolsCenter.Keys)
            {
                keyList.Add(key);
            }
            foreach (string tmp in keyList)
            {
                Debug.Log("Tools: " + ToolsCenter[tmp].Name);
            }
        }
    }
}
