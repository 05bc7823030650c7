/*
 * Lets a user place draggable on-screen markers in play mode and turn them into world points for
 * MotionEditor. With type 1 the markers are a start and an end; with type 2, a start and a
 * rotation centre. Update places markers on the first two clicks and drags them, OnGUI draws them
 * with text fields naming the scene object each marker refers to, and the record button converts
 * the marker positions to world space and hands them to MotionEditor. Nothing is drawn unless the
 * static show flag is set.
 */
using UnityEngine;
using Motion.MotionPlatform;

public class CursorEditor : MonoBehaviour
{
	/// <summary>
	/// Last mouse position in GUI coordinates, with the origin at the top left, used as the
	/// reference for drag deltas.
	/// </summary>
	public Vector2 old_pos = new Vector2(0, 0);
	/// <summary>
	/// 起始图标位置
	/// </summary>
	public Vector3 vec_start;
	public string obj_start;
	public bool start;
	/// <summary>
	/// 结束位置图标位置
	/// </summary>
	public Vector3 vec_end;
	public string obj_end;
	public bool end;
	/// <summary>
	/// Marker being dragged: 0 none, 1 start, 2 end or centre; cleared when the left button is
	/// released.
	/// </summary>
	public int select;
	/// <summary>
	/// 旋转中心
	/// </summary>
	public Vector3 vec_center;
	public string obj_center;
	public bool center;
	/// <summary>
	/// 模式类型
	/// </summary>
	public static int type;	//0无模式，1zkr//2，pbyd
	/// <summary>
	/// 是否显示
	/// </summary>
	public static bool show = false;
	void Start()
	{
		obj_start = string.Empty;
		obj_end = string.Empty;
		obj_center = string.Empty;
	}
	void OnGUI()
	{
		if (show)
		{
			if (type == 1)
			{
				if (start)
				{
					GUI.Button(new Rect(vec_start.x, vec_start.y, 33, 33), "开始", FuncPara.sty_Cursor);
					GUI.Label(new Rect(UnityEngine.Screen.width - 400, 10, 180, 30), "鼠标贴图开始位置对应物体");
					obj_start = GUI.TextField(new Rect(UnityEngine.Screen.width - 200, 10, 180, 30), obj_start);
				}
				if (end)
				{
					GUI.Button(new Rect(vec_end.x, vec_end.y, 33, 33), "结束", FuncPara.sty_Cursor);
					GUI.Label(new Rect(UnityEngine.Screen.width - 400, 50, 180, 30), "鼠标贴图开始位置对应物体");
					obj_end = GUI.TextField(new Rect(UnityEngine.Screen.width - 200, 50, 180, 30), obj_end);
				}
				// The GUI y is flipped back to screen space and z is set to the camera's distance
				// from the named object, so ScreenToWorldPoint yields a point at that depth; on a
				// 1080-pixel screen a marker at GUI y 100 becomes screen y 980.
				if (GUI.Button(new Rect(UnityEngine.Screen.width - 200, 100, 180, 30), "记录信息") && GameObject.Find(obj_start) != null && GameObject.Find(obj_end) != null)
				{
					Vector3 startPoint = this.vec_start;
					startPoint.y = Screen.height - startPoint.y;
                    startPoint.z = (FuncPara.MainCameraObj.transform.position - GameObject.Find(obj_start).transform.position).magnitude;
					Vector3 endPoint = this.vec_end;
					endPoint.y = Screen.height - endPoint.y;
					endPoint.z = (FuncPara.MainCameraObj.transform.position - GameObject.Find(obj_end).transform.position).magnitude;

                    gameObject.GetComponent<MotionEditor>().cursorMoveBack(FuncPara.MainCameraObj.GetComponent<Camera>().ScreenToWorldPoint(startPoint), FuncPara.MainCameraObj.GetComponent<Camera>().ScreenToWorldPoint(endPoint));
				}
			}
			else if (type == 2)
			{
				if (center)
				{
					GUI.Button(new Rect(vec_center.x, vec_center.y, 33, 33), "旋转中心", FuncPara.sty_Cursor);
					GUI.Label(new Rect(UnityEngine.Screen.width - 400, 50, 180, 30), "旋转中心对应的物体");
					obj_center = GUI.TextField(new Rect(UnityEngine.Screen.width - 200, 50, 180, 30), obj_center);
				}
				if (start)
				{
					GUI.Button(new Rect(vec_start.x, vec_start.y, 33, 33), "开始", FuncPara.sty_Cursor);
					GUI.Label(new Rect(UnityEngine.Screen.width - 400, 10, 180, 30), "旋转开始位置对应的物体");
					obj_start = GUI.TextField(new Rect(UnityEngine.Screen.width - 200, 10, 180, 30), obj_start);
				}
				if (GUI.Button(new Rect(UnityEngine.Screen.width - 200, 100, 180, 30), "记录信息") && GameObject.Find(obj_start) != null && GameObject.Find(obj_center) != null)
				{
					Vector3 startPoint = this.vec_start;
					startPoint.y = Screen.height - startPoint.y;
                    startPoint.z = (FuncPara.MainCameraObj.transform.position - GameObject.Find(obj_start).transform.position).magnitude;
                    Vector3 centerPoint = this.vec_center;
					centerPoint.y = Screen.height - centerPoint.y;
                    centerPoint.z = (FuncPara.MainCameraObj.transform.position - GameObject.Find(obj_center).transform.position).magnitude;

					gameObject.GetComponent<MotionEditor>().cursorMoveBack_Circle(FuncPara.MainCameraObj.GetComponent<Camera>().ScreenToWorldPoint(startPoint), FuncPara.MainCameraObj.GetComponent<Camera>().ScreenToWorldPoint(centerPoint));
				}
			}
		}
	}
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Vector3 pos_temp = Input.mousePosition;//左键当前点位置
			// Input.mousePosition counts y from the bottom and GUI rectangles from the top, so y
			// is flipped to match the marker rectangles.
			Vector2 pos = new Vector2(pos_temp.x, Screen.height - pos_temp.y);
			if (type == 1)
			{
				// The end check runs before the start check so one click places one marker: the
				// first click sets start, the second sets end; in the reverse order a single click
				// would place both, and later clicks place nothing new.
				if (start && !end)
				{
					end = true;
					vec_end.x = pos.x;
					vec_end.y = pos.y;
					vec_end.z = 0;
				}
				if (!start)
				{
					start = true;
					vec_start.x = pos.x;
					vec_start.y = pos.y;
					vec_start.z = 0;
					old_pos = pos;
				}
				// The hit tests run after placement, so a marker just placed is selected at once
				// and can be dragged in the same press; where markers overlap, the end marker wins
				// because it is tested last.
				if (new Rect(vec_start.x, vec_start.y, 33, 33).Contains(pos))
				{
					select = 1;
					old_pos = pos;
				}
				if (new Rect(vec_end.x, vec_end.y, 33, 33).Contains(pos))
				{
					select = 2;
					old_pos = pos;
				}
			}
			else if (type == 2)
			{
				// Same two-click placement as above, with the rotation centre as the second
				// marker.
				if (start && !center)
				{
					center = true;
					vec_center.x = pos.x;
					vec_center.y = pos.y;
					vec_center.z = 0;
				}
				if (!start)
				{
					start = true;
					vec_start.x = pos.x;
					vec_start.y = pos.y;
					vec_start.z = 0;
					old_pos = pos;
				}
				if (new Rect(vec_start.x, vec_start.y, 33, 33).Contains(pos))
				{
					select = 1;
					old_pos = pos;
				}
				if (new Rect(vec_center.x, vec_center.y, 33, 33).Contains(pos))
				{
					select = 2;
					old_pos = pos;
				}
			}
		}
		if (Input.GetMouseButton(0))
		{
			Vector3 pos_temp = Input.mousePosition;//左键当前点位置
			Vector2 pos = new Vector2(pos_temp.x, Screen.height - pos_temp.y);
			if (type == 1)
			{
				if (select == 1)
				{
					// A drag follows the mouse only while the pointer stays inside the 33-pixel
					// marker square; a move that leaves the square in one frame stops the marker
					// from following.
					if (new Rect(vec_start.x, vec_start.y, 33, 33).Contains(pos))
					{
						vec_start.x += pos.x - old_pos.x;
						vec_start.y += pos.y - old_pos.y;
						old_pos = pos;
					}
				}
				else if (select == 2)
				{
					if (new Rect(vec_end.x, vec_end.y, 33, 33).Contains(pos))
					{
						vec_end.x += pos.x - old_pos.x;
						vec_end.y += pos.y - old_pos.y;
						old_pos = pos;
					}
				}
			}
			else if (type == 2)
			{
				if (select == 1)
				{
					if (new Rect(vec_start.x, vec_start.y, 33, 33).Contains(pos))
					{
						vec_start.x += pos.x - old_pos.x;
						vec_start.y += pos.y - old_pos.y;
						old_pos = pos;
					}
				}
				else if (select == 2)
				{
					if (new Rect(vec_center.x, vec_center.y, 33, 33).Contains(pos))
					{
						vec_center.x += pos.x - old_pos.x;
						vec_center.y += pos.y - old_pos.y;
						old_pos = pos;
					}
				}
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			select = 0;
		}
	}
}
