/*
 * Spins the object about a fixed axis at 90 degrees per second while a linked object's world x is
 * above 10, and stops at once otherwise. Start fixes the axis, speed and pivot. Because Start sets
 * _rotateType to empty, the first branch is always taken: the axis becomes the object's local up
 * in world space and the pivot is its starting position.
 */
using UnityEngine;

public class CircleRotate : MonoBehaviour {
    public GameObject _relationObj;
    private Vector3 RotateCenter=new Vector3(0,0,0);
    private Vector3 _rotateAxis;
    private float _rotateSpeed;
    /// <summary>
    /// A scene object's name to pivot around, or "WORLD"; empty means the object's own axis and
    /// start position.
    /// </summary>
    private string _rotateType;
    private bool _isCircle = false;
    private GameObject RotateCenterObj;
	// Use this for initialization
	void Start () {
        _rotateAxis = new Vector3(0, 1, 0);
        _rotateSpeed = 90f;
        _rotateType = string.Empty;
        RotateCenterObj = null;
        RotateCenter = this.transform.position;
        if (_rotateType == string.Empty)
        {
            // Converts local up (0,1,0) to world space once; turning about this axis leaves it
            // unchanged.
            _rotateAxis = this.transform.TransformDirection(_rotateAxis);
            return;
        }
        else
        {
            if (_rotateType.ToUpper() != "WORLD")
            {
                Transform tmpRotateCenter;
                try
                {
                    // GameObject.Find returns null for an unknown name, so .transform throws and
                    // the catch logs it.
                    tmpRotateCenter = GameObject.Find(_rotateType).transform;
                    _rotateAxis = tmpRotateCenter.TransformDirection(_rotateAxis);
                    RotateCenter = (tmpRotateCenter).transform.position;
                    this.RotateCenterObj = (tmpRotateCenter).gameObject;
                }
                catch
                {
                    Debug.LogError(this.gameObject.name + "循环旋转的参照物体" + _rotateType + "填写错误！");
                    return;
                }
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (_isCircle)
        {
            // With no reference object the stored point is used; otherwise the reference's current
            // position is read every frame.
            if (RotateCenterObj==null)
            {
                // Angle per frame is speed times frame time, e.g. 90 × 0.02 s = 1.8 degrees.
                transform.RotateAround(RotateCenter, _rotateAxis, _rotateSpeed * Time.deltaTime);
            }
            else 
            {
                transform.RotateAround(RotateCenterObj.transform.position, _rotateAxis, _rotateSpeed * Time.deltaTime);
            }

        }
        if (_relationObj != null)
        {
            // Unlike CircleMove, nothing finishes a cycle here: rotation stops on the first frame
            // x is at or below 10.
            if (_relationObj.transform.position.x > 10)
            {
                _isCircle = true;
            }
            if (_relationObj.transform.position.x <= 10)
            {
                _isCircle = false;
            }
        }
	}
}
