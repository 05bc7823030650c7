/*
 * Turns one camera on and a list of other cameras off when a bool or int switch is on. ParaParser
 * finds the scene objects named in the parameters. The first must carry a Camera, kept in
 * _carema1, and the optional second is a comma-separated list whose cameras are appended to
 * _cameraList. Init and Active reread the switch and, if it is on and the first camera exists,
 * enable that camera and then disable every listed one through CloseCamera.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Blueprint.framework;
using Blueprint.framework.impl;
using Blueprint.framework.api;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_ACTIVE_CAMERA : BlueActionBehaviour
    {
        //转换开关，让结果变量是否能被赋值
        bool _switch;
        //相机只能有一个所以就没有必要用List
        Camera _carema1;
        //其他相机列表
        List<Camera> _cameraList = new List<Camera>();
        public Blue_Action_ACTIVE_CAMERA()
        {
            //开关为Int类型变量或者Bool类型变量
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            if (base.StateVar.ExpType == typeof(bool)) //开关为Bool类型时的赋值判断 事件运行状态
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (base.StateVar.ExpType == typeof(int)) //开关为Int类型时的赋值判断 事件运行状态
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
            // The Unity object test is false for a missing or destroyed camera, so nothing changes
            // in that case. Init performs the switch immediately when it is already on.
            if (_switch && _carema1)
            {
                _carema1.enabled = true;
                CloseCamera(_cameraList);
            }
        }
        /// <summary>
        ///  参数解析
        /// </summary>
        /// <param name="para_array"></param>
        /// <returns></returns>
        public override bool ParaParser(string[] para_array)
        {
            //数量检查
            if (para_array.Length != 2 && para_array.Length != 1)
            {
                UnityEngine.Debug.LogError("ACTIVE_CAMERA|激活相机 参数个数错误，应该为1个或2个参数！");
                return false;
            }
            //第一个参数
            GameObject _go = GameObjectTools.FindGameObject(para_array[0]);
            if (_go)
            {
                //赋值给相机变量
                _carema1 = _go.GetComponent<Camera>();
                // If the first object is found but has no Camera component, parsing fails and
                // _carema1 holds null.
                if (_carema1 == null)
                {
                    UnityEngine.Debug.LogError("ACTIVE_CAMERA|激活相机 响应中，" + para_array[0] + "，该物体没有Camera相机组件，请查看填写是否正确！");
                    return false;
                }
            }
            else
            {
                UnityEngine.Debug.LogError("ACTIVE_CAMERA|激活相机 响应中，" + para_array[0] + "，该物体在场景中无法找到，请查看填写是否正确！");
                return false;
            }


            //第二个参数有内容
            if (para_array.Length == 2 && (para_array[1].ToLower() != "null" && para_array[1].ToLower() != "none"))
            {
                // This step is skipped for "null" or "none" in any letter case. Names are split on
                // both the ASCII comma and the full-width comma, so "CamA,CamB，CamC" gives three
                // names, each of which must resolve to an object with a Camera.
                string[] objs = para_array[1].Split(new char[] { ',', '，' });
                for (int i = 0; i < objs.Length; i++)
                {
                    GameObject _go1 = GameObjectTools.FindGameObject(objs[i]);
                    if (_go1)
                    {
                        Camera camera = _go1.GetComponent<Camera>();
                        if (camera == null)
                        {
                            UnityEngine.Debug.LogError("ACTIVE_CAMERA|激活相机 响应中，" + objs[i] + "，该物体没有Camera相机组件，请查看填写是否正确！");
                            // A failure partway returns false, but cameras found earlier are
                            // already in the list.
                            return false;
                        }
                        _cameraList.Add(camera);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("ACTIVE_CAMERA|激活相机 响应中，" + objs[i] + "，该物体在场景中无法找到，请查看填写是否正确！");
                        return false;
                    }
                }

            }

            //判断都通过了
            return true;
        }

        public override void Active()
        {
            if (base.StateVar.ExpType == typeof(bool)) //开关为Bool类型时的赋值判断 事件运行状态
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (base.StateVar.ExpType == typeof(int)) //开关为Int类型时的赋值判断 事件运行状态
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
            if (_switch && _carema1)
            {
                // The first camera is enabled before the list is disabled, so a camera named in
                // both parameters ends up off.
                _carema1.enabled = true;
                CloseCamera(_cameraList);
            }
        }
        /// <summary>
        /// Listed cameras are only ever disabled here. This action never re-enables them, so
        /// turning the switch off leaves the last camera arrangement in place.
        /// </summary>
        void CloseCamera(List<Camera> camera_list)
        {
            //将第二个参数中的相机全部设置为非活跃状态
            for (int i = 0; i < camera_list.Count; i++)
            {
                camera_list[i].enabled = false;
            }
        }
    }
}
