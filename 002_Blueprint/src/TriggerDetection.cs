/*
 * Static checks that compare scene positions, directions and named variable values against
 * targets. Distance and angle checks pass only when the difference is strictly below the offset,
 * while value checks pass when it is within the offset inclusively. DetectLookAt builds on
 * DetectDirection, and DetectCollision always returns false.
 */
using Motion.MotionPlatform;
using UnityEngine;

public class TriggerDetection : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

    // 触发检测
    // 1. 距离（两对比类）
    public static bool DetectDistance(Transform tranA,Transform tranB,float targetDistance,float offset)
    {
        // E.g. objects 5 apart with target 4 and offset 1.5: |5 - 4| = 1 < 1.5, so the check is
        // true.
        float tmpDistance = (tranA.position-tranB.position).magnitude;
        if(Mathf.Abs(tmpDistance - targetDistance) < offset){
            return true;
        }
        return false;
    }
    // 2. 方向（矢量计算、点乘
    public static bool DetectDirection(Vector3 vecA,Vector3 vecB,float targetAngle,float offset)
    {
        // Gives the angle in degrees from 0 to 180; a zero-length vector makes the ratio NaN, and
        // every NaN comparison below is false.
        float tmpAngle = Mathf.Acos(Mathf.Clamp(Vector3.Dot(vecA, vecB) / (vecA.magnitude * vecB.magnitude), -1f, 1f)) * 180f / Mathf.PI;
        if(MotionManager.isDebug)
        {
            Debug.Log("tmpAngle : " + tmpAngle);
        }

        if (Mathf.Abs(tmpAngle - targetAngle) < offset)
        {
            return true;
        }
        return false;
    }
    // 3. 朝向
    public static bool DetectLookAt(Vector3 pointA,Vector3 directionA,Vector3 pointB,float offset,string directionString)
    {
        Vector3 tmpVector = pointB - pointA;
        Vector3 direction = directionA;
        // "horizontal" drops the y components so only heading in the XZ plane counts; "vertical"
        // leaves both vectors unchanged, the same as any other string.
        if (directionString == "horizontal") {
            tmpVector = new Vector3(tmpVector.x,0,tmpVector.z);
            direction = new Vector3(direction.x, 0, direction.z);
        }
        else if (directionString == "vertical") {
            tmpVector = new Vector3(tmpVector.x, tmpVector.y, tmpVector.z);
            direction = new Vector3(direction.x, direction.y, direction.z);
        }
        // Facing B means the angle between the facing direction and the direction to B is near
        // zero, e.g. offset 10 accepts anything under 10 degrees.
        if (DetectDirection(tmpVector,direction,0,offset))
        {
            return true;
        }
        return false;
    }
    // 4. 大小
    public static bool DetectValueOffset(string tmpVariable,float tmpTargetValue,float offset)
    {
        float tmpValue = (float)VariableManager.GetValue(tmpVariable);
        // Inclusive: value 10, target 9.5 and offset 0.5 passes.
        if (Mathf.Abs(tmpValue - tmpTargetValue) <= offset)
        {
            return true;
        }
        return false;
    }
    // 5.范围
    public static bool DetectValueScope(string tmpVariable,float tmpMinValue,float tmpMaxValue)
    {
        float tmpValue = (float)VariableManager.GetValue(tmpVariable);
        // Both bounds are inclusive, so min 0 and max 5 accept exactly 5.
        if(tmpValue >= tmpMinValue && tmpValue <= tmpMaxValue)
        {
            return true;
        }
        return false;
    }
    // 6.字符串
    public static bool DetectString(string tmpVariable,string tmpTargetValue)
    {
        // Compares the string form of the value exactly and case-sensitively.
        string tmpValue = VariableManager.GetValue(tmpVariable).ToString();
        if(tmpValue == tmpTargetValue)
        {
            return true;
        }
        return false;
    }
    // 7.碰撞
    public static bool DetectCollision()
    {
        return false;
    }
	// Update is called once per frame
	void Update () {
		
	}
}
