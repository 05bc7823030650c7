/*
 * Captures the world positions and Euler angles of scene objects into a tmpLocation.json file
 * under the current task folder, keyed by a status code, and later writes them back onto the
 * objects. One recordLocations overload walks the given transforms and all their descendants. The
 * other takes object names from column A of the task's ObjectName.xls. Both build the same
 * three-row table of name, "x,y,z" position and "x,y,z" angles and pass it to JsonOperator under a
 * type subfolder. setLocations reads only the C subfolder, so it restores only data recorded with
 * type "C".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Motion.MotionPlatform.Tools;
using System.IO;
using Blueprint.Data;
using Blueprint.extension.Tools;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// 记录和设置坐标位置的功能函数
    /// </summary>
    public class Positions
    {
        /// <summary>
        /// 记录物体的坐标信息
        /// </summary>
        /// <param name="str">TMP中物体的状态code</param>
        /// <param name="type">使用C或者S代替</param>
        /// <param name="listTrans">记录位置的物体列表</param>
        public static void recordLocations(string str, string type, List<Transform> listTrans)
        {
            // The task folder is taskRootPath + taskName + "/"; if it does not exist, this
            // overload records nothing and logs nothing.
            string path = MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/";
            string name = "tmpLocation.json";
            if (Directory.Exists(path))
            {
                // TransformRecursion puts each root before its descendants, so the output order
                // follows the hierarchy.
                ArrayList arr = new ArrayList();
                for (int j = 0; j < listTrans.Count; j++)
                {
                    UnityEngine.Transform trans = listTrans[j];
                    TransformRecursion(trans, arr);
                }

                JsonOperator jsonTmp = new JsonOperator();
                string[] head = { "NAME", "POSITION", "EULERANGLES" };
                // Indexed [field, object]: row 0 holds names, row 1 positions and row 2 angles,
                // with one column per collected object. For an object at (1.5, 0, -2), row 1 holds
                // "1.5,0,-2".
                string[,] Excel_data = new string[3, arr.Count];
                string name_F0;
                string position_F0;
                string eulerAngles_F0;
                Transform gameObject_transform = null;
                for (int i = 0; i < arr.Count; i++)
                {
                    try
                    {
                        gameObject_transform = ((GameObject)arr[i]).transform;
                    }
                    catch
                    {
                        Debug.LogError(((GameObject)arr[i]).gameObject.name + "，该物体在当前场景中不存在，请确认！");
                        return;
                    }
                    name_F0 = gameObject_transform.name;
                    position_F0 = gameObject_transform.position.x.ToString() + "," + gameObject_transform.position.y.ToString() + "," + gameObject_transform.position.z.ToString();
                    eulerAngles_F0 = gameObject_transform.eulerAngles.x.ToString() + "," + gameObject_transform.eulerAngles.y.ToString() + "," + gameObject_transform.eulerAngles.z.ToString();
                    Excel_data[0, i] = name_F0;
                    Excel_data[1, i] = position_F0;
                    Excel_data[2, i] = eulerAngles_F0;
                }
                // The table goes to path/type/tmpLocation.json under status code str, with head
                // naming the three rows.
                jsonTmp.JsonWriter(path + type + "/" + name, str, head, Excel_data, false);
            }
        }

        /// <summary>
        /// Appends aimTrans's GameObject and then every descendant, depth first. Example: A with
        /// children B (which has child C) and D yields A, B, C, D.
        /// </summary>
        public static void TransformRecursion(UnityEngine.Transform aimTrans, ArrayList al)
        {
            al.Add(aimTrans.gameObject);
            if (aimTrans.childCount > 0)
            {
                foreach (UnityEngine.Transform trans in aimTrans)
                {
                    TransformRecursion(trans, al);
                }
            }
        }
        /// <summary>
        /// 记录物体的坐标信息
        /// </summary>
        /// <param name="str">TMP中物体的状态code</param>
        /// <param name="type">使用C或者S代替</param>
        public static void recordLocations(string str, string type)
        {
            string path = MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/";
            string name = "ObjectName.xls";
            if (Directory.Exists(path))
            {
                JsonOperator jsonTmp = new JsonOperator();
                NewExcelOperator excelTmp = new NewExcelOperator();
                if (File.Exists(path + name))
                {
                    // Reads only column A of sheet NAME; each row's first cell names one object to
                    // record.
                    BlueTable sheet = excelTmp.ExcelReader(path + name, "NAME", "A", "A");
                    string[] head = { "NAME", "POSITION", "EULERANGLES" };
                    string[,] Excel_data = new string[3, sheet.RowCount];
                    string name_F0;
                    string position_F0;
                    string eulerAngles_F0;
                    Transform gameObject_transform = null;
                    for (int i = 0; i < sheet.RowCount; i++)
                    {
                        try
                        {
                            // GameObject.Find returns null for a name it cannot match, including
                            // inactive objects, so .transform throws. The catch then logs and
                            // abandons the whole recording without writing anything.
                            gameObject_transform = GameObject.Find(sheet[i][0].ToString()).transform;
                        }
                        catch
                        {
                            Debug.LogError(sheet[i][0].ToString() + "，该物体在当前场景中不存在，请确认！");
                            return;
                        }
                        name_F0 = gameObject_transform.name;
                        position_F0 = gameObject_transform.position.x.ToString() + "," + gameObject_transform.position.y.ToString() + "," + gameObject_transform.position.z.ToString();
                        eulerAngles_F0 = gameObject_transform.eulerAngles.x.ToString() + "," + gameObject_transform.eulerAngles.y.ToString() + "," + gameObject_transform.eulerAngles.z.ToString();
                        Excel_data[0, i] = name_F0;
                        Excel_data[1, i] = position_F0;
                        Excel_data[2, i] = eulerAngles_F0;
                    }
                    jsonTmp.JsonWriter(path + type + "/tmpLocation.json", str, head, Excel_data, false);
                }
                else
                {
                    Debug.LogError(path + name + "，该文件不存在，请确认！");
                    return;
                }
            }
            else
            {
                Debug.LogError(path + "，该路径不存在，请检查！");
                return;
            }


        }
        /// <summary>
        /// 设置物体的位置信息
        /// </summary>
        /// <param name="str">TMP中物体的status</param>
        /// <param name="list">需要设置的物体列表</param>
        /// <param name="isAll">是否全部执行</param>
        public static void setLocations(string str, List<string> list, bool isAll)
        {
            JsonOperator jsonTmp = new JsonOperator();
            string path = MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/";
            // Always reads the C subfolder, whichever type the data was recorded under.
            string name = "C/tmpLocation.json";
            if (!File.Exists(path + name))
            {
                Debug.LogError(path + name + "文件不存在");
                return;
            }
            // The code treats null as the status code str being absent from the file.
            BlueTable _table = jsonTmp.Blue_JsonReader(path + name, str);
            if (_table == null)
            {
                Debug.LogError(path + name + "文件中不存在" + str);
                return;
            }
            for (int i = 0; i < _table.RowCount; i++)
            {
                BlueTableRow _row = _table[i];
                bool shouldApply = true;
                // With isAll false, only rows whose name appears in list are applied. With isAll
                // true, list is never read.
                if (!isAll)
                {
                    shouldApply = list.Contains(_row[0].ToString());
                }
                if (shouldApply)
                {
                    Transform gameObject_transform = null;
                    bool isSuccess = true;
                    try
                    {
                        // A name that cannot be found ends the loop: rows already applied keep
                        // their new values and later rows are skipped.
                        gameObject_transform = GameObject.Find(_row[0].ToString()).transform;
                    }
                    catch
                    {
                        Debug.LogError(_row[0].ToString() + "，该物体在当前场景中不存在，请确认！");
                        break;
                    }
                    // Vector3Conversion reports failure through isSuccess. The returned vector is
                    // assigned before the check, so a bad row leaves that value in place, and the
                    // method returns before this row's angles or any later row are set.
                    gameObject_transform.position = Motion_Compute.Vector3Conversion(_row[1].ToString(), ref isSuccess);
                    if (!isSuccess)
                    {
                        Debug.LogError(_row[1].ToString() + "，位置向量转化错误，请检查！");
                        return;
                    }
                    gameObject_transform.eulerAngles = Motion_Compute.Vector3Conversion(_row[2].ToString(), ref isSuccess);
                    if (!isSuccess)
                    {
                        Debug.LogError(_row[2].ToString() + "，角度向量转化错误，请检查！");
                        return;
                    }
                }
            }
        }
    }
}
