/*
 * Records and reapplies a colour state for one named scene object. When recording (InitState, or
 * CaseInit with is_set_state false), it reads the object's material colour and stores it as
 * comma-separated 0–255 strings under both StartColor and EndColor. It also caches the shader of
 * every material the first time each object name is seen. When applying (SetState, or CaseInit
 * with true), it parses EndColor back into a Color. Alpha below 0.99 switches every material to
 * "Transparent/Diffuse"; otherwise alpha is forced to 1 and the cached shaders come back. A record
 * or cache step must therefore run for an object before an opaque apply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Motion.StateControl
{
    /// <summary>
    /// Colour state handler with two storage paths: case data handled entirely in CaseInit, and
    /// row-keyed StateStorage used by InitState, AddState and SetState.
    /// </summary>
    public class State_MatChangeColor : IStateInsterface
    {
        /// <summary>
        /// 每个物体初始化的着色器
        /// </summary>
        public static Dictionary<string, List<Shader>> _mtasShaderDic = new Dictionary<string, List<Shader>>();

        /// <summary>
        /// Must be assigned before InitState or AddState, which only log when it is null; SetState
        /// reads it without checking.
        /// </summary>
        public StateDataUnit StateStorage
        {
            get;
            set;
        }

        /// <summary>
        /// Takes no parameters from the value list; kept empty to satisfy the interface.
        /// </summary>
        public void ParaInit(List<string> state_value_list)
        {
        }

        /// <summary>
        /// is_set_state true reads EndColor from the case data and applies it; false snapshots the
        /// object's current colour into the case data and caches its shaders.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            Debug.Log("1");
            if (is_set_state)
            {
                bool parseIsRight = true;
                // GetHashData reports through parseIsRight, and nothing is applied when it comes
                // back false.
                Hashtable cDataHash = case_data.GetHashData(state_value, ref parseIsRight);

                if (parseIsRight)
                {
                    GameObject gameObject = GameObject.Find(state_value);

                    if (gameObject == null)
                    {
                        Debug.LogError("State_MatChangeColor类结构中， " + state_value + "，该物体在场景中不存在！");
                        return;
                    }

                    // The cache is filled only on the first visit per name, so later visits never
                    // overwrite it with the transparent shader this class may have set; the opaque
                    // branch always restores the shaders first recorded.
                    if (!_mtasShaderDic.ContainsKey(gameObject.name))
                    {
                        List<Shader> shaderLIst = new List<Shader>();
                        for (int j = 0; j < gameObject.GetComponent<Renderer>().materials.Length; j++)
                        {
                            shaderLIst.Add(gameObject.GetComponent<Renderer>().materials[j].shader);
                        }
                        _mtasShaderDic.Add(gameObject.name, shaderLIst);
                    }

                    // Example: "255,128,0,128" parses to (1, 0.502, 0, 0.502), which takes the
                    // transparent branch below.
                    Color currentColor = StringToColor(cDataHash["EndColor"].ToString(), ref parseIsRight);
                    if (!parseIsRight)
                    {
                        return;
                    }
                    for (int j = 0; j < gameObject.GetComponent<Renderer>().materials.Length; j++)
                    {
                        // The 0.99 cut-off on a 0–255 scale means 252 (0.988) counts as
                        // transparent and 253 (0.992) as opaque.
                        if (currentColor.a < 0.99)
                        {
                            gameObject.GetComponent<Renderer>().materials[j].shader = Shader.Find("Transparent/Diffuse");
                            gameObject.GetComponent<Renderer>().materials[j].SetColor("_Color", currentColor);
                        }
                        else
                        {
                            // Rounds near-opaque alpha up to exactly 1 before the colour goes back
                            // onto the original shader.
                            currentColor.a = 1.0f;
                            gameObject.GetComponent<Renderer>().materials[j].SetColor("_Color", currentColor);
                            // Index j lines up with the cached list because both walk the same
                            // materials array in order, so the material count must not change
                            // after caching.
                            gameObject.GetComponent<Renderer>().materials[j].shader = _mtasShaderDic[gameObject.name][j];
                        }
                    }
                }
            }
            else
            {
                Hashtable cDataHash = new Hashtable();
                GameObject gameObject = GameObject.Find(state_value);

                if (gameObject == null)
                {
                    Debug.LogError("State_MatChangeColor类结构中， " + state_value + "，该物体在场景中不存在！");
                    return;
                }

                cDataHash.Add("OBJ", state_value);
                // Uses only the first material's colour, scaled to 0–255; for example (1, 0.5, 0,
                // 1) becomes "255,127.5,0,255". Start and end colours start out identical.
                cDataHash.Add("StartColor", (gameObject.GetComponent<Renderer>().material.color.r * 255).ToString(CultureInfo.InvariantCulture) + "," + (gameObject.GetComponent<Renderer>().material.color.g * 255).ToString(CultureInfo.InvariantCulture) + "," + (gameObject.GetComponent<Renderer>().material.color.b * 255).ToString(CultureInfo.InvariantCulture) + "," + (gameObject.GetComponent<Renderer>().material.color.a * 255).ToString(CultureInfo.InvariantCulture));
                cDataHash.Add("EndColor", (gameObject.GetComponent<Renderer>().material.color.r * 255).ToString(CultureInfo.InvariantCulture) + "," + (gameObject.GetComponent<Renderer>().material.color.g * 255).ToString(CultureInfo.InvariantCulture) + "," + (gameObject.GetComponent<Renderer>().material.color.b * 255).ToString(CultureInfo.InvariantCulture) + "," + (gameObject.GetComponent<Renderer>().material.color.a * 255).ToString(CultureInfo.InvariantCulture));

                if (!_mtasShaderDic.ContainsKey(gameObject.name))
                {
                    List<Shader> shaderLIst = new List<Shader>();
                    for (int j = 0; j < gameObject.GetComponent<Renderer>().materials.Length; j++)
                    {
                        shaderLIst.Add(gameObject.GetComponent<Renderer>().materials[j].shader);
                    }
                    _mtasShaderDic.Add(gameObject.name, shaderLIst);
                }

                // The snapshot is keyed by the object name given in state_value, the same key
                // CaseInit reads back when applying.
                case_data.AddData(state_value, cDataHash);
            }
        }

        /// <summary>
        /// Same snapshot and shader caching as the recording branch of CaseInit, but stored in
        /// StateStorage under the sheet name, row and object name.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            Debug.Log("2");
            if (StateStorage == null)
            {
                Debug.LogError("State_MatChangeColor类结构中， StateStorage状态数据结构参数未初始化！");
            }
            else
            {
                Hashtable stateData = new Hashtable();
                GameObject gameObject = GameObject.Find(state_value);

                if (gameObject == null)
                {
                    Debug.LogError("State_MatChangeColor类结构中， " + state_value + "，该物体在场景中不存在！");
                    return;
                }

                stateData.Add("OBJ", state_value);
                stateData.Add("StartColor", (gameObject.GetComponent<Renderer>().material.color.r * 255).ToString(CultureInfo.InvariantCulture) + "," + (gameObject.GetComponent<Renderer>().material.color.g * 255).ToString(CultureInfo.InvariantCulture) + "," + (gameObject.GetComponent<Renderer>().material.color.b * 255).ToString(CultureInfo.InvariantCulture) + "," + (gameObject.GetComponent<Renderer>().material.color.a * 255).ToString(CultureInfo.InvariantCulture));
                stateData.Add("EndColor", (gameObject.GetComponent<Renderer>().material.color.r * 255).ToString(CultureInfo.InvariantCulture) + "," + (gameObject.GetComponent<Renderer>().material.color.g * 255).ToString(CultureInfo.InvariantCulture) + "," + (gameObject.GetComponent<Renderer>().material.color.b * 255).ToString(CultureInfo.InvariantCulture) + "," + (gameObject.GetComponent<Renderer>().material.color.a * 255).ToString(CultureInfo.InvariantCulture));

                if (!_mtasShaderDic.ContainsKey(gameObject.name))
                {
                    List<Shader> shaderLIst = new List<Shader>();
                    for (int j = 0; j < gameObject.GetComponent<Renderer>().materials.Length; j++)
                    {
                        shaderLIst.Add(gameObject.GetComponent<Renderer>().materials[j].shader);
                    }
                    _mtasShaderDic.Add(gameObject.name, shaderLIst);
                }

                StateStorage.AddData(excel_name, table_row, state_value, stateData);
            }
        }

        /// <summary>
        /// Stores the caller's hashtable unchanged and does not cache shaders, so an opaque
        /// SetState on this data relies on an earlier InitState or CaseInit for the same object.
        /// </summary>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_MatChangeColor类结构中， StateStorage状态数据结构参数未初始化！");
            }
            else
            {
                StateStorage.AddData(excel_name, table_row, state_value, state_para);
            }
        }

        /// <summary>
        /// Applies the stored EndColor for the given sheet row and object; GetHashData signals a
        /// missing or bad entry through parseIsRight.
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool parseIsRight = true;
            Hashtable data_hash_table = StateStorage.GetHashData(excel_name, table_row, state_value, ref parseIsRight);
            if (parseIsRight)
            {
                GameObject gameObject = GameObject.Find(state_value);

                if (gameObject == null)
                {
                    Debug.LogError("State_MatChangeColor类结构中， " + state_value + "，该物体在场景中不存在！");
                    return;
                }

                Color currentColor = StringToColor(data_hash_table["EndColor"].ToString(), ref parseIsRight);
                if (!parseIsRight)
                {
                    return;
                }
                for (int j = 0; j < gameObject.GetComponent<Renderer>().materials.Length; j++)
                {
                    if (currentColor.a < 0.99)
                    {
                        gameObject.GetComponent<Renderer>().materials[j].shader = Shader.Find("Transparent/Diffuse");
                        gameObject.GetComponent<Renderer>().materials[j].SetColor("_Color", currentColor);
                    }
                    else
                    {
                        currentColor.a = 1.0f;
                        gameObject.GetComponent<Renderer>().materials[j].SetColor("_Color", currentColor);
                        gameObject.GetComponent<Renderer>().materials[j].shader = _mtasShaderDic[gameObject.name][j];
                    }
                }
            }
        }

        /// <summary>
        /// Accepts 3 or 4 comma-separated values on a 0–255 scale; 3 values give alpha 1 (for
        /// example "0,0,255" → (0, 0, 1, 1)). Any other count sets isRight false and returns opaque
        /// black.
        /// </summary>
        private Color StringToColor(string colorString, ref bool isRight)
        {
            Color currentColor = new Color(0, 0, 0, 1);
            string[] colorStrings = colorString.Split(',');
            if (colorStrings.Length != 3 && colorStrings.Length != 4)
            {
                isRight = false;
                return currentColor;
            }

            if (colorStrings.Length == 3)
            {
                currentColor = new Color(float.Parse(colorStrings[0], CultureInfo.InvariantCulture) / 255f, float.Parse(colorStrings[1], CultureInfo.InvariantCulture) / 255f, float.Parse(colorStrings[2], CultureInfo.InvariantCulture) / 255f, 1);
            }
            else if (colorStrings.Length == 4)
            {
                currentColor = new Color(float.Parse(colorStrings[0], CultureInfo.InvariantCulture) / 255f, float.Parse(colorStrings[1], CultureInfo.InvariantCulture) / 255f, float.Parse(colorStrings[2], CultureInfo.InvariantCulture) / 255f, float.Parse(colorStrings[3], CultureInfo.InvariantCulture) / 255f);
            }

            return currentColor;
        }
    }
}
