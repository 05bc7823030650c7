/*
 * Animates two column objects so that, as a pressure-difference variable changes, one lengthens
 * and the other shortens by the same amount. Initial records the starting scales plus a reference
 * scale and length. Update then reads the variable every frame, and SetPressureDifference applies
 * only the change since the previous value, moving each column along an axis by half its length
 * change.
 */
using UnityEngine;

public class UModelControl : MonoBehaviour {

    private GameObject leftYeZhu;
    private GameObject rightYeZhu;
    /// <summary>
    /// Scale change per unit of pressure difference.
    /// </summary>
    private float changeSpeed;
    private Vector3 direction;
    private Vector3 scaleDirection;
    private Vector3 originLeftScale;
    private Vector3 originRightScale;

    /// <summary>
    /// 原始大小
    /// </summary>
    private float originScale;
    /// <summary>
    /// 原始长度
    /// </summary>
    private float originLength;

    /// <summary>
    /// 原始压差
    /// </summary>
    public float originPressureDifference;

    /// <summary>
    /// 与压差相关的变量名
    /// </summary>
    public string relatedVar;

    void Start () {
        
    }

    /// <summary>
    /// 由外部脚本传入相关参数
    /// </summary>
    /// <param name="tmpRelatedVar"></param>
    /// <param name="tmpLeftYeZhu"></param>
    /// <param name="tmpRightYeZhu"></param>
    /// <param name="tmpDirection"></param>
    public void Initial(string tmpRelatedVar,GameObject tmpLeftYeZhu,GameObject tmpRightYeZhu,Vector3 tmpDirection,float tmpSpeed,Vector3 tmpScaleDirection)
    {
        relatedVar = tmpRelatedVar;
        leftYeZhu = tmpLeftYeZhu;
        originLeftScale = leftYeZhu.transform.localScale;
        rightYeZhu = tmpRightYeZhu;
        originRightScale= rightYeZhu.transform.localScale;
        direction = tmpDirection;
        scaleDirection = tmpScaleDirection;
        changeSpeed = tmpSpeed;
        // The first axis of scaleDirection that equals exactly 1 picks the reference scale. If no
        // axis does, the reference stays zero.
        if (scaleDirection.x == 1)
        {
            originScale = leftYeZhu.transform.localScale.x;
        }
        else if (scaleDirection.y == 1)
        {
            originScale = leftYeZhu.transform.localScale.y;
        }
        else if (scaleDirection.z == 1)
        {
            originScale = leftYeZhu.transform.localScale.z;
        }
        // The first axis of direction that equals exactly 1 picks the world-bounds length of the
        // left column as the reference length.
        if (direction.x == 1)
        {
            originLength = leftYeZhu.GetComponent<Renderer>().bounds.size.x;
        }
        else if (direction.y == 1)
        {
            originLength = leftYeZhu.GetComponent<Renderer>().bounds.size.y;
        }
        else if (direction.z == 1)
        {
            originLength = leftYeZhu.GetComponent<Renderer>().bounds.size.z;
        }
    }

    /// <summary>
    /// 设置两端的尺寸和位置
    /// </summary>
    /// <param name="tmpPressureDifference"></param>
    public void SetPressureDifference(float tmpPressureDifference)
    {
        // The left column grows by changeSpeed times the change in difference, and the right
        // column shrinks by the same amount. With speed 0.1 and a change of +1, 0.1 is added along
        // scaleDirection.
        leftYeZhu.transform.localScale += scaleDirection * changeSpeed * (tmpPressureDifference - originPressureDifference);
        if (tmpPressureDifference > originPressureDifference)
        {
            // The shift is the scale change magnitude divided by originScale, times originLength,
            // divided by 2: half the length change. With reference scale 1, length 2 and a scale
            // change of 0.1, the length grows by 0.2 and the column moves 0.1. The magnitude is
            // unsigned, so the branch sets the sign.
            leftYeZhu.transform.localPosition += direction * ((leftYeZhu.transform.localScale - originLeftScale).magnitude / originScale * originLength / 2);
        }
        else if (tmpPressureDifference < originPressureDifference)
        {
            leftYeZhu.transform.localPosition -= direction * ((leftYeZhu.transform.localScale - originLeftScale).magnitude / originScale * originLength / 2);
        }
        // Updating the baselines after each call means the next call applies only the new change.
        // An unchanged value gives zero change and no movement.
        originLeftScale = leftYeZhu.transform.localScale;

        rightYeZhu.transform.localScale -= scaleDirection * changeSpeed * (tmpPressureDifference - originPressureDifference);
        if (tmpPressureDifference > originPressureDifference)
        {
            rightYeZhu.transform.localPosition -= direction * ((rightYeZhu.transform.localScale - originRightScale).magnitude / originScale * originLength / 2);
        }
        else if (tmpPressureDifference < originPressureDifference)
        {
            rightYeZhu.transform.localPosition += direction * ((rightYeZhu.transform.localScale - originRightScale).magnitude / originScale * originLength / 2);
        }
        originRightScale = rightYeZhu.transform.localScale;
        originPressureDifference = tmpPressureDifference;
    }

    void Update () {
        if (relatedVar != string.Empty)
        {
            // The variable is parsed from its string form every frame.
            SetPressureDifference(float.Parse(VariableManager.GetValue(relatedVar).ToString()));
        }
    }

    void OnGUI()
    {
    }
}
