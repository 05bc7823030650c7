/*
 * Each frame sets the focal point of this object's DepthOfField34 from a variable's value, parsed
 * as a float. Start reuses an existing DepthOfField34 or adds one, and fixes the variable name.
 */
using UnityEngine;

/// <summary>
/// 通过数据文件控制
/// </summary>

public class CameraDepthOfField : MonoBehaviour
{

    public string _relatedVar;
    private DepthOfField34 _DepthOfField34;

    // Use this for initialization
    void Start()
    {
        _relatedVar = "Valve";
        if (gameObject.GetComponent<DepthOfField34>() == null)
        {
            _DepthOfField34 = gameObject.AddComponent<DepthOfField34>();
        }
        else
        {
            _DepthOfField34 = gameObject.GetComponent<DepthOfField34>();
        }
        


    }

    // Update is called once per frame
    void Update()
    {
        if (_relatedVar != string.Empty)
        {
            // float.Parse throws if the variable's text is not a number.
            _DepthOfField34.focalPoint = float.Parse(VariableManager.GetValue(_relatedVar).ToString());
        }
    }

}
