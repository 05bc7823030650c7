/*
 * Draws rotated arrow textures pinned to world positions in the follow camera's view. In editor
 * mode, the left mouse drags an arrow, the right mouse selects one for typed angle and scale
 * values, and a button saves all arrows to the task's Arrow.json. Each arrow is one index across
 * several parallel lists, so every add and remove must touch all of them together. Add loads the
 * saved arrows for the current step, and OnGUI recomputes each screen rect from its world point
 * unless a drag is in progress. Update turns a dragged rect back into a world point.
 */
using UnityEngine;
using System.Collections.Generic;
using Blueprint.Data;
using System.IO;
using Blueprint.extension.Tools;
using Motion.MotionPlatform;

/// <summary>
/// 箭头贴图
/// </summary>
public class ArrowMark : MonoBehaviour
{

    /// <summary>
    /// Textures keyed by picture name. OnGUI reads each arrow's name here and in arrowTexturesSize,
    /// so both must hold every name before arrows are shown.
    /// </summary>
    public static Dictionary<string, Texture2D> arrowTextures = new Dictionary<string, Texture2D>();

    bool show;
    List<GameObject> objs = new List<GameObject>();
    /// <summary>
    /// Screen rect per arrow: x and y are the rotation pivot, and width and height are the texture
    /// size times the scale.
    /// </summary>
    List<Rect> vecTexure = new List<Rect>();
    List<float> angles = new List<float>();
    List<float> scales = new List<float>();
    List<string> picNames = new List<string>();
    Rect standardRect;
    int selected;
    Vector2 oldPos;
    /// <summary>
    /// Only the value 0 moves the selected arrow; a mouse release sets it to -1.
    /// </summary>
    int moveType;
    /// <summary>
    /// While true, OnGUI stops recomputing rects from world points, so a rect being dragged is not
    /// overwritten.
    /// </summary>
    bool isEditor = false;

    /// <summary>
    /// The programID of each arrow; it is the key Remove searches for and the saved ID column.
    /// </summary>
    List<string> objAngles = new List<string>();
    List<Vector3> objPos = new List<Vector3>();
    BlueTable recordData;//记录的箭头文件数据

    public static Dictionary<string, Vector2> arrowTexturesSize = new Dictionary<string, Vector2>();


    int editArrow;//正在编辑的箭头
    string tmpAngle;//箭头角度
    string tmpScale;//箭头大小
    void Start()
    {
        // Base rect; its 45x256 size is replaced by the texture size times the scale on the first
        // OnGUI pass.
        standardRect = new Rect(200, 200, 45, 256);
        selected = -1;
        editArrow = -1;
    }

    public void Clear()
    {
        show = false;
        angles.Clear();
        objs.Clear();
        vecTexure.Clear();
        scales.Clear();
        picNames.Clear();
        objAngles.Clear();
        objPos.Clear();
        editArrow = -1;
    }
    //注册箭头
    public void Add(GameObject obj, string picName, float angle, float scale, string programID)
    {
        int countBefore = objs.Count;
        //先判断下是否已经记录了箭头，如果记录了就取出来
        if (File.Exists(MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/Arrow.json"))
        {
            JsonOperator jsonOperator = new JsonOperator();
            // The table name is excelName, an underscore and mainRowNumber + 2, e.g. excel "C3" at
            // row 5 gives "C3_7"; recordArrow writes under the same name.
            recordData = jsonOperator.Blue_JsonReader(MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/Arrow.json", MotionPlatformData.excelName + "_" + (MotionPlatformData.mainRowNumber + 2));
            if (recordData != null)
            {
                for (int i = 0; i < recordData.RowCount; i++)
                {
                    BlueTableRow row = recordData[i];
                    // Only rows with this texture and ID are loaded. Columns 0 to 5 are ID, object
                    // name, texture, angle, size and position, as recordArrow writes them.
                    if (row[2].ToString() != picName || row[0].ToString() != programID) continue;
                  
                        objAngles.Add(row[0].ToString());
                        Debug.Log(objAngles.Count + ",objAngles:" + row[0].ToString() + "," + Time.time);
                        GameObject tmpObj = GameObject.Find(row[1].ToString());
                        if (tmpObj == null)
                        {
                            Debug.Log(MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "可能需要删除Arrow.json,重新生成该文件");
                            Debug.LogError(MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/Arrow.json文件中记录的添加箭头的物体" + row[1].ToString() + "在场景中不存在");
                        }
                        // A missing object is still added as null, so that the lists stay aligned.
                        objs.Add(tmpObj);                      
                        picNames.Add(row[2].ToString());
                        angles.Add(float.Parse(row[3].ToString()));
                        scales.Add(float.Parse(row[4].ToString()));
                        // The position is saved as "x,y,z", e.g. "1.5,0,-2" becomes (1.5, 0, -2).
                        string[] tmpPosStr = row[5].ToString().Split(',');
                        Vector3 tmpPos = new Vector3(float.Parse(tmpPosStr[0]), float.Parse(tmpPosStr[1]), float.Parse(tmpPosStr[2]));
                        objPos.Add(tmpPos);
                        vecTexure.Add(standardRect);                               
                }
            }
        }
        else
        {
            recordData = null;
        }
        
        show = true;
        isEditor = false;
        //如果不是记录下的箭头，添加初始数值
        if (objs.Count == countBefore)
        {
            angles.Add(angle);
            objs.Add(obj);
            vecTexure.Add(standardRect);
            scales.Add(scale);
            picNames.Add(picName);
            objAngles.Add(programID);
            objPos.Add(obj.transform.position);
        }
        
        Debug.Log(objAngles.Count + "," + obj.name);
    }
    public void Remove(string objAngle)
    {
        // IndexOf finds the first arrow with that ID, and all seven lists are trimmed at that
        // index; an unknown ID gives -1 and RemoveAt throws.
        int i = objAngles.IndexOf(objAngle);
        angles.RemoveAt(i);
        objs.RemoveAt(i);
        vecTexure.RemoveAt(i);
        scales.RemoveAt(i);
        picNames.RemoveAt(i);
        objAngles.RemoveAt(i);
        objPos.RemoveAt(i);
    }
    void OnGUI()
    {
        if (show)
        {
            for (int i = 0; i < objs.Count; i++)
            {
                Matrix4x4 guiMatrix = GUI.matrix;
                if (!isEditor)
                {
                    // The size comes from the texture size times the scale, e.g. 32x128 at scale
                    // 0.5 gives 16x64.
                    vecTexure[i] = new Rect(vecTexure[i].x, vecTexure[i].y, arrowTexturesSize[picNames[i]].x * scales[i], arrowTexturesSize[picNames[i]].y * scales[i]);
                    Vector3 pos = CameraObserver.MainCamera_Follow.GetComponent<Camera>().WorldToScreenPoint(objPos[i]);
                    float initx, inity;
                    // Places the pivot so that the middle of the rect's bottom edge, once rotated,
                    // lands on the object's screen point. At angle 0 this is x - w/2, y - h, so
                    // the arrow sits straight above the point. The y value is flipped because
                    // screen space starts at the bottom.
                    initx = pos.x + vecTexure[i].height * Mathf.Sin(angles[i] / 180 * Mathf.PI) - vecTexure[i].width / 2 * Mathf.Cos(angles[i] / 180 * Mathf.PI);
                    inity = Screen.height - pos.y - vecTexure[i].height * Mathf.Cos(angles[i] / 180 * Mathf.PI) - vecTexure[i].width / 2 * Mathf.Sin(angles[i] / 180 * Mathf.PI);
                    vecTexure[i] = new Rect(initx, inity, vecTexure[i].width, vecTexure[i].height);
                }
                // Rotates about the rect's top-left corner; GUI.matrix is restored after each
                // draw, so rotations do not accumulate.
                GUIUtility.RotateAroundPivot(angles[i], new Vector2(vecTexure[i].x, vecTexure[i].y));
                GUI.DrawTexture(vecTexure[i], arrowTextures[picNames[i]]);
                GUI.matrix = guiMatrix;
            }
            if (Motion.MotionPlatform.Motion_Data.isEditor&&objAngles.Count>0)
            {
                if (GUI.Button(new Rect(Screen.width - 200, 200, 120, 30), "记录当前箭头信息"))
                {
                    recordArrow(MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/Arrow.json", CameraObserver.MainCamera_Follow);
                }
                if (editArrow >= 0)
                {
                    GUI.Label(new Rect(Screen.width - 200, 250, 80, 30), "箭头角度：");
                    tmpAngle = GUI.TextField(new Rect(Screen.width - 100, 250, 80, 30), tmpAngle);
                    GUI.Label(new Rect(Screen.width - 200, 300, 80, 30), "箭头大小：");
                    tmpScale = GUI.TextField(new Rect(Screen.width - 100, 300, 80, 30), tmpScale);
                    if (GUI.Button(new Rect(Screen.width - 200, 350, 120, 30), "确定修改"))
                    {
                        // Invalid text keeps the old values; if only the scale fails to parse, the
                        // new angle has already been stored.
                        try
                        {
                            angles[editArrow] = float.Parse(tmpAngle);
                            scales[editArrow] = float.Parse(tmpScale);
                        }
                        catch
                        {
                            Debug.LogError("填写的箭头角度或大小格式错误");
                        }
                    }
                }
            }
        }
    }
    void Update()
    {
        if (show)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Flips y, because Input.mousePosition starts at the bottom-left and GUI
                // coordinates start at the top-left.
                Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                for (int i = 0; i < objs.Count; i++)
                {
                    int tmpMoveType = 0;
                    // Every arrow is tested, so when arrows overlap the last hit in list order is
                    // selected.
                    if (pointInArrow(vecTexure[i], angles[i] / 180 * Mathf.PI, mousePos,ref tmpMoveType))
                    {
                        selected = i;
                        oldPos = mousePos;
                        isEditor = true;
                        moveType = 0;
                    }
                }
            }
            if (Input.GetMouseButtonDown(1))
            {
                Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                for (int i = 0; i < objs.Count; i++)
                {
                    int tmpMoveType = 0;
                    if (pointInArrow(vecTexure[i], angles[i] / 180 * Mathf.PI, mousePos, ref tmpMoveType))
                    {
                        // Selects the arrow for the angle and size fields and turns position
                        // tracking back on.
                        isEditor = false;
                        editArrow = i;
                        tmpAngle = angles[i].ToString();
                        tmpScale = scales[i].ToString();
                    }
                }
            }
            if (Input.GetMouseButton(0) && selected >= 0)
            {
                Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                if (moveType == 0)
                {
                    Rect tmpRect = vecTexure[selected];
                    // Shifts the rect by the mouse movement since the previous frame.
                    tmpRect = new Rect(tmpRect.x + (mousePos.x - oldPos.x), tmpRect.y + (mousePos.y - oldPos.y), tmpRect.width, tmpRect.height);
                    vecTexure[selected] = tmpRect;
                    // Inverts the placement in OnGUI to recover the screen point under the arrow's
                    // bottom-edge middle, in bottom-left screen coordinates.
                    Vector3 screenPos = new Vector3(vecTexure[selected].x - (vecTexure[selected].height * Mathf.Sin(angles[selected] / 180 * Mathf.PI) - vecTexure[selected].width / 2 * Mathf.Cos(angles[selected] / 180 * Mathf.PI)),
                                                        Screen.height - vecTexure[selected].y - vecTexure[selected].height * Mathf.Cos(angles[selected] / 180 * Mathf.PI) - vecTexure[selected].width / 2 * Mathf.Sin(angles[selected] / 180 * Mathf.PI),
                                                        0);
                    // Uses the distance from the camera to the object as depth, so the new world
                    // point stays about as far away as the object.
                    screenPos.z = (CameraObserver.MainCamera_Follow.transform.position - (objs[selected] != null ? objs[selected].transform.position : objPos[selected])).magnitude;
                    Vector3 worldPos = CameraObserver.MainCamera_Follow.GetComponent<Camera>().ScreenToWorldPoint(screenPos);
                    objPos[selected] = worldPos;
                    oldPos = mousePos;
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                // Ending the drag lets the next OnGUI pass place the rect from objPos again.
                selected = -1;
                moveType = -1;
                isEditor = false;
            }
        }
    }
    /// <summary>
    /// A is the pivot, D the rotated top-right corner, C the rotated bottom-left and B the
    /// bottom-right, so the rect is tested as triangles ABC and ABD. tmpMoveType becomes 1 when the
    /// point lies within half the height of the top edge's middle.
    /// </summary>
    bool pointInArrow(Rect myRect, float angle, Vector2 point, ref int tmpMoveType)
    {
        Vector3 A = new Vector3(myRect.x, myRect.y, 0);
        Vector3 B = new Vector3(myRect.x - myRect.height * Mathf.Sin(angle) + myRect.width * Mathf.Cos(angle), myRect.y + myRect.height * Mathf.Cos(angle) + myRect.width * Mathf.Sin(angle), 0);
        Vector3 C = new Vector3(myRect.x - myRect.height * Mathf.Sin(angle), myRect.y + myRect.height * Mathf.Cos(angle), 0);
        Vector3 D = new Vector3(myRect.x + myRect.width * Mathf.Cos(angle), myRect.y + myRect.width * Mathf.Sin(angle), 0);
        Vector3 P = new Vector3(point.x, point.y, 0);
        if ((P - (A + D) / 2).magnitude <= myRect.height / 2)
        {
            tmpMoveType = 1;
        }
        else
            tmpMoveType = 0;
        return (pointInTriangle(A, B, C, P) || pointInTriangle(A, B, D, P));
    }

    bool pointInTriangle(Vector3 A, Vector3 B, Vector3 C, Vector3 P)
    {
        return (SameSide(A, B, C, P) && SameSide(B, C, A, P) && SameSide(C, A, B, P));
    }

    /// <summary>
    /// P lies on C's side of line AB when AB×AC and AB×AP point the same way; a point on the line
    /// gives zero and counts as inside.
    /// </summary>
    bool SameSide(Vector3 A, Vector3 B, Vector3 C, Vector3 P)
    {
        Vector3 AB = B - A;
        Vector3 AC = C - A;
        Vector3 AP = P - A;
        Vector3 normalC = Vector3.Cross(AB, AC);
        Vector3 normalP = Vector3.Cross(AB, AP);
        return Vector3.Dot(normalC, normalP) >= 0;
    }

    private string recordedName(string id, string picName)
    {
        if (recordData != null)
        {
            for (int r = 0; r < recordData.RowCount; r++)
            {
                if (recordData[r][0].ToString() == id && recordData[r][2].ToString() == picName)
                    return recordData[r][1].ToString();
            }
        }
        return "";
    }

    public void recordArrow(string file_Path, GameObject currentCamera)
    {
        JsonOperator jsonOperator = new JsonOperator();//文件编辑对象
        string[] fieldName = { "ID", "Object_Name", "Texture_Name", "Angle", "Size","Position" };
        // Row f holds field f for every arrow, in fieldName order.
        string[,] writeData = new string[6, objs.Count];  //写入的数据，相当于矩阵
        for (int i = 0; i < objs.Count; i++)
        {
            writeData[0, i] = objAngles[i];
            writeData[1, i] = objs[i] != null ? objs[i].name : recordedName(objAngles[i], picNames[i]);
            writeData[2, i] = picNames[i];
            writeData[3, i] = angles[i].ToString();
            writeData[4, i] = scales[i].ToString();
            // Uses the same inversion as the drag code, so the saved position is the world point
            // under the arrow's end in its current rect.
            Vector3 screenPos = new Vector3(vecTexure[i].x - (vecTexure[i].height * Mathf.Sin(angles[i] / 180 * Mathf.PI) - vecTexure[i].width / 2 * Mathf.Cos(angles[i] / 180 * Mathf.PI)),
                                                       Screen.height - vecTexure[i].y - vecTexure[i].height * Mathf.Cos(angles[i] / 180 * Mathf.PI) - vecTexure[i].width / 2 * Mathf.Sin(angles[i] / 180 * Mathf.PI),
                                                       0);
            screenPos.z = (currentCamera.transform.position - (objs[i] != null ? objs[i].transform.position : objPos[i])).magnitude;

            Vector3 worldPos = currentCamera.GetComponent<Camera>().ScreenToWorldPoint(screenPos);
            writeData[5, i] = worldPos.x + "," + worldPos.y + "," + worldPos.z;

        }
        jsonOperator.JsonWriter(file_Path, MotionPlatformData.excelName + "_" + (MotionPlatformData.mainRowNumber + 2), fieldName, writeData, false);
    }
}
