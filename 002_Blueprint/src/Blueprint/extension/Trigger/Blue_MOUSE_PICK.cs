/*
 * When a chosen mouse button is pressed, casts a ray from a camera through the cursor and checks
 * whether it hits one of a configured set of objects. On a match it stores the object and its
 * name, sets a result flag to true and fires the next event; otherwise it sets the flag to false
 * without firing. ParaParser reads six parameters in a fixed order, and targets are kept only by
 * name, so any hit object carrying a listed name counts.
 */
using UnityEngine;
using System.Collections.Generic;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
	public class Blue_MOUSE_PICK : BlueViewBehaviour
	{
		private Camera _camera;
		/// <summary>
		/// Set when the camera parameter is null, so that every click looks up the current camera
		/// again instead of keeping one.
		/// </summary>
		private bool _isNullCamera;

		private int _mouseButton;

		/// <summary>
		/// When true, every collider along the ray is checked; when false, only the nearest hit
		/// counts.
		/// </summary>
		private bool _passThrough;

		/// <summary>
		/// Names of the target objects gathered by ParaParser; each had a Collider when it was
		/// parsed, because raycasts only hit colliders.
		/// </summary>
		private List<string> _nameList = new List<string>();

		/// <summary>
		/// These three start as private instances, so results still land somewhere when parameters
		/// 4 or 5 are null or none; ParaParser swaps in shared variables when they are given.
		/// </summary>
		private BlueGameObject _pickObj = new BlueGameObject();

		private BlueString _pickObjName = new BlueString();

		private BlueBool _resultBool = new BlueBool();

		public Blue_MOUSE_PICK()
		{
			Record ();
		}

		public override void OnUpdate()
		{
			// Runs only on the press frame of the chosen button, so holding the button picks once.
			if (Input.GetMouseButtonDown (_mouseButton)) {
				// 检查摄像机是否为null
				if (_isNullCamera) {
					_camera = GetCurrentCamera ();
				} else {
					// A fixed camera is looked up again only if it has since been destroyed, which
					// Unity reports as null.
					if (_camera == null) {
						_camera = GetCurrentCamera ();
					}
				}
				if (_camera == null) {
					Debug.LogWarning ("当前摄像机为null，无法执行 鼠标点选 触发！");
					return;
				}

				// 创建射线
				Ray ray = _camera.ScreenPointToRay (Input.mousePosition);
				if (_passThrough) {
					// 对射线穿透的物体进行检查
					RaycastHit[] hits = Physics.RaycastAll (ray, Mathf.Infinity);
					if (hits.Length > 0) {
						foreach (var item in hits) {
							if (_nameList.Contains (item.transform.name)) {
								_pickObj.Value = item.transform.gameObject;
								_pickObjName.Value = item.transform.name;
								_resultBool.Value = true;
								SendEvent ();
								// Returning here skips the false assignment below, so the flag
								// stays true for this click.
								return;
							}
						}
						// A miss sets the flag to false but leaves the picked object and name
						// holding the previous pick.
						_resultBool.Value = false;
					} else {
						_resultBool.Value = false;
					}
				} else {
					RaycastHit hit;
					// Without a distance the ray is unlimited and reports only the nearest
					// collider; if that collider is not a target, the pick fails even when a
					// target lies behind it.
					if (Physics.Raycast (ray, out hit)) {
						if (_nameList.Contains (hit.transform.name)) {
							_pickObj.Value = hit.transform.gameObject;
							_pickObjName.Value = hit.transform.name;
							_resultBool.Value = true;
							SendEvent ();
						} else {
							_resultBool.Value = false;
						}
					} else {
						_resultBool.Value = false;
					}
				}
			}
		}

		/// <summary>
		/// Chooses, among active cameras, the one with the lowest depth, and on a tie the one with
		/// the larger instance ID. For example, cameras at depth 0 and -1 give the -1 camera.
		/// Returns null when no camera qualifies.
		/// </summary>
		private Camera GetCurrentCamera ()
		{
			Camera current = null;
			Camera[] cameras = Camera.allCameras;
			foreach (var item in cameras) {
				if (!item.gameObject.activeInHierarchy) {
					continue;
				} else {
					if (current == null) {
						current = item;
					} else if (current.depth > item.depth) {
						current = item;
					} else if (current.depth == item.depth && current.GetInstanceID () < item.GetInstanceID ()) {
						current = item;
					}
				}
			}
			return current;
		}

		public override bool ParaParser(string[] para_array)
		{
			// The parameters, in order, are the targets, camera, mouse button, pass-through flag,
			// picked object or name variable, and result flag.
			if (para_array.Length != 6) {
				Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数需要为6个，请检查传入参数！");
				return false;
			}
			// Clearing first stops a second parse from adding to old names; a parse that fails
			// partway keeps the names read up to that point.
			_nameList.Clear ();

			// Targets are split on both the ASCII comma and the full-width comma, so "A,B，C" gives
			// three entries; each entry is either a *variable or a literal object name.
			string[] t_nameArray = para_array[0].Split (new char[]{',', '，'});
			for (int i = 0; i < t_nameArray.Length; i++) {
				if (t_nameArray [i].StartsWith ("*")) {

					if (BlueVarManager.IsCreated (t_nameArray [i].Substring (1))) {
						IBlueVar t_iBlueVar = BlueVarManager.GetBlueVar (t_nameArray [i].Substring (1));
						if (t_iBlueVar.GetType () == typeof(BlueGameObject)) {
							if (((BlueGameObject)t_iBlueVar).Value != null && ((BlueGameObject)t_iBlueVar).Value.GetComponent <Collider>() != null) {
								_nameList.Add (((BlueGameObject)t_iBlueVar).Value.name);
							} else {
								Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + t_nameArray [i] + "，该物体不存在Collider组件，请检查！");
								return false;
							}
						} else if( t_iBlueVar.GetType () == typeof(BlueString)) {
							// A BlueString target holds an object name, which is looked up to
							// confirm the object exists and has a Collider.
							GameObject t_go = GameObjectTools.FindGameObject (((BlueString)t_iBlueVar).Value);
							if (t_go == null) {
								Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + t_nameArray [i] + "，该物体不存在，请检查！");
								return false;
							}
							if (t_go.GetComponent <Collider>() != null) {
								_nameList.Add (t_go.name);
							} else {
								Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + t_nameArray [i] + "，该物体不存在Collider组件，请检查！");
								return false;
							}
						} else {
							Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + t_nameArray [i] + "，应为以*开头的BlueGameObject或者BlueString变量，请检查！");
							return false;
						}
					} else {
						Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + t_nameArray [i] + "，该BlueGameObject变量未创建，请检查公式表填写！");
						return false;
					}
				} else {
					GameObject t_go = GameObjectTools.FindGameObject (t_nameArray [i]);
					if (t_go == null) {
						Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + t_nameArray [i] + "，该物体不存在，请检查！");
						return false;
					}
					if (t_go.GetComponent <Collider>() != null) {
						_nameList.Add (t_go.name);
					} else {
						Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + t_nameArray [i] + "，该物体不存在Collider组件，请检查！");
						return false;
					}
				}
			}

			if (para_array [1].StartsWith ("*")) {
				// BlueString引用
				if (BlueVarManager.IsCreated (para_array [1].Substring (1))) {
					IBlueVar t_iBlueVar = BlueVarManager.GetBlueVar (para_array [1].Substring (1));
					if (t_iBlueVar.GetType () == typeof(BlueString)) {
						GameObject t_go =  GameObjectTools.FindGameObject (((BlueString)t_iBlueVar).Value);
						if (t_go) {
							_camera = t_go.GetComponent <Camera> ();
							if (_camera == null) {
								Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + ((BlueString)t_iBlueVar).Value + "，该物体不具有摄像机，请检查！");
								return false;
							}
						} else {
							Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + ((BlueString)t_iBlueVar).Value + "，该摄像机物体不存在，请检查公式表填写！");
							return false;
						}
					} else {
						Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + para_array [1] + "，应为BlueString类型，请检查公式表填写！");
						return false;
					}
				} else {
					Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + para_array [1] + "，该BlueString变量未创建，请检查公式表填写！");
					return false;
				}
			} else if (para_array [1].ToLower() == "null" || para_array [1].ToLower() == "none") {
				_isNullCamera = true;
			} else {
				GameObject t_go =  GameObjectTools.FindGameObject (para_array[1]);
				if (t_go) {
					_camera = t_go.GetComponent <Camera> ();
					if (_camera == null) {
						Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + para_array [1] + "，该物体不具有摄像机，请检查！");
						return false;
					}
				} else {
					Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + para_array [1] + "，该摄像机物体不存在，请检查公式表填写！");
					return false;
				}
			}

			// Unlike the mouse button triggers, this parameter accepts only digits or Chinese
			// characters; English words are rejected.
			if (para_array [2] == "0" || para_array[2] == "左") {
				// 左键
				_mouseButton = 0;
			} else if (para_array [2] == "1" || para_array[2] == "右") {
				// 右键
				_mouseButton = 1;
			} else if (para_array [2] == "2" || para_array[2] == "中") {
				// 中键
				_mouseButton = 2;
			} else {
				Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + para_array [2] + "，鼠标参数应为0或左、1或右、2或中，此处填写错误！");
				return false;
			}

			// Any value other than true in any case, including a typo, selects nearest-hit mode.
			if (para_array [3].ToLower() == "true") {
				// 穿透射线，无视沿途阻滞物，选中最终选中物
				_passThrough = true;
			} else {
				// 射线接触到第一个物体，返回该物。有效实体物体近端判定，如果需要远端判定，请使用passThrough方式。
				_passThrough = false;
			}

			if (para_array [4].ToLower() == "null" || para_array [4].ToLower() == "none") {
				// 不返回任何接受值
			} else if (para_array [4].StartsWith ("*")) {
				if (BlueVarManager.IsCreated (para_array [4].Substring (1))) {
					IBlueVar t_iBlueVar = BlueVarManager.GetBlueVar (para_array [4].Substring (1));
					// Only one of the two outputs can be bound here: a BlueGameObject replaces
					// _pickObj, a BlueString replaces _pickObjName, and the other stays private.
					if (t_iBlueVar.GetType () == typeof(BlueGameObject)) {
						_pickObj = (BlueGameObject)t_iBlueVar;
					} else if( t_iBlueVar.GetType () == typeof(BlueString)) {
						_pickObjName = (BlueString)t_iBlueVar;
					} else {
						Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + para_array [4] + "，应为*开头的BlueGameobject变量或者BlueString变量，或者填Null或者None不获取，请检查！");
						return false;
					}
				} else {
					Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + para_array [4] + "，应为*开头的BlueGameobject变量或者BlueString变量，或者填Null或者None不获取，请检查！");
					return false;
				}
			} else {
				Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + para_array [4] + "，应为*开头的BlueGameobject变量或者BlueString变量，或者填Null或者None不获取，请检查！");
				return false;
			}

			if (para_array [5].ToLower() == "null" || para_array [5].ToLower() == "none") {
				// 不返回任何接受值
			} else if (para_array [5].StartsWith ("*")) {
				if (BlueVarManager.IsCreated (para_array [5].Substring (1))) {
					IBlueVar t_iBlueVar = BlueVarManager.GetBlueVar (para_array [5].Substring (1));
					if (t_iBlueVar.GetType () == typeof(BlueBool)) {
						_resultBool = (BlueBool)t_iBlueVar;
					} else {
						Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + para_array [5] + "，应为*开头的BlueBool变量，或者填Null或者None不获取，请检查！");
						return false;
					}
				} else {
					Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + para_array [5] + "，应为*开头的BlueBool变量，或者填Null或者None不获取，请检查！");
					return false;
				}
			} else {
				Debug.LogError ("MOUSE_PICK|鼠标点选 触发传入参数格式错误： + " + para_array [5] + "，应为*开头的BlueBool变量，或者填Null或者None不获取，请检查！");
				return false;
			}
			return true;
		}
	}
}
