/*
 * Builds and resolves dot-separated paths to UI objects. GetWholeName walks up the parents until
 * it reaches an object with a Canvas, putting each name in front. Find splits such a path, looks
 * up its first part with GameObjectTools and then descends one child name at a time, returning
 * null at the first missing step.
 */
using UnityEngine;
using System;

using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Blueprint.framework.impl
{
    public class UGUITools
    {
        /// <summary>
        /// For a Button under Panel under a Canvas object named Main, GetWholeName(button,
        /// "Button") returns "Main.Panel.Button".
        /// </summary>
        public static string GetWholeName(Transform child, string childName)
        {
            if (child.GetComponent<Canvas>())
            {
                return childName;
            }
            else
            {
                Transform parent = child.parent;
                return GetWholeName(parent, parent.name + "." + childName);
            }
        }

        public static GameObject Find(string whole_name)
        {
            string[] path = whole_name.Split('.');
            if (path.Length == 0)
            {
                return null;
            }
            GameObject obj = GameObjectTools.FindGameObject(path[0]);
            if (obj == null)
            {
                return null;
            }
            Transform ret = obj.transform;
            for (int i = 1; i < path.Length; i++)
            {
                ret = ret.Find(path[i]);
                if (ret == null)
                {
                    return null;
                }
            }
            return ret.gameObject;
        }
    }
}
