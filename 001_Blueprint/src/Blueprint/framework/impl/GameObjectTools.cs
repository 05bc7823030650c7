/*
 * Finds scene objects by a path whose parts are separated by '/' or '.'. The first non-empty part
 * is searched across the scene with GameObject.Find. Each later part is looked up among the
 * children of the previous match with Transform.Find. A missing part makes the whole lookup return
 * null, and a name without separators goes straight to GameObject.Find.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    public class GameObjectTools
    {
        public static GameObject FindGameObject(string name){
            GameObject obj_target = null;
            // "Root/Arm.Hand" splits into "Root", "Arm" and "Hand"; an object whose own name
            // contains a dot is split like a path too.
            string[] names = name.Split(new char[] { '/','.' });

            if (names.Length > 1){
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = names[i].Trim();
                    // Empty parts from leading, trailing or doubled separators are skipped, so
                    // "/Root//Arm" walks like "Root/Arm".
                    if (names[i] != ""){
                        if (obj_target == null)
                        {
                            // GameObject.Find only returns active objects, so an inactive first
                            // part ends the search with null.
                            obj_target = GameObject.Find(names[i]);
                            if (obj_target == null)
                            {
                                return null;
                            }
                        }
                        else
                        {
                            // With a plain name, Transform.Find searches only the direct children
                            // of the current match.
                            Transform trans = obj_target.transform.Find(names[i]);
                            if (trans == null)
                            {
                                return null;
                            }
                            else
                            {
                                obj_target = trans.gameObject;
                            }
                        }
                    }                    
                }

            }else{
                // Without separators the name is passed untrimmed to a scene-wide search.
                return GameObject.Find(name);                
            }
            return obj_target;
        }

        /// <summary>
        /// Path walk that returns the Transform instead of the GameObject, again giving null when
        /// any part is missing.
        /// </summary>
        public static Transform FindTransform(string name)
        {
            Transform trans_target = null;
            string[] names = name.Split(new char[] { '/','.' });

            if (names.Length > 1)
            {
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = names[i].Trim();
                    if (names[i] != ""){
                        if (trans_target == null)
                        {
                            GameObject obj = GameObject.Find(names[i]);
                            if (obj == null)
                            {
                                return null;
                            }
                            trans_target = obj.transform;
                        }
                        else
                        {
                            // Steps one level down per part; an unmatched child name stops the
                            // walk with null.
                            Transform trans = trans_target.transform.Find(names[i]);
                            if (trans == null)
                            {
                                return null;
                            }
                            else
                            {
                                trans_target = trans;
                            }
                        }
                    }
                }
            }
            else
            {
                GameObject obj = GameObject.Find(name);
                if (obj == null)
                {
                    return null;
                }
                return obj.transform;
            }
            return trans_target;
        }
    }
}
