/*
 * Moves registered objects every frame while each one's control variable reads as true and the
 * platform is not paused. Callers register an object with AddPersistentMove under a control
 * variable name, which is the dictionary key. Update looks each name up through VariableManager,
 * turns its text into a bool with Motion_Compute.BoolConversion, and translates the object by
 * speed × frame time. The type string picks the frame: empty means the object's own axes, "world"
 * means world axes, and anything else means the reference object's axes.
 */
using UnityEngine;
using System.Collections.Generic;
using Motion.MotionPlatform;

public class PersistentMove : MonoBehaviour {
    /// <summary>
    /// One unit per control variable name.
    /// </summary>
    private Dictionary<string, PersistentMoveUnit> PersistentMoveDic = new Dictionary<string, PersistentMoveUnit>();
	// Use this for initialization
	void Start () {
	
	}
    /// <summary>
    /// Drops every registration; objects simply stay where they last moved.
    /// </summary>
    public void Clear()
    {
        PersistentMoveDic.Clear();
    }
    public void AddPersistentMove(GameObject tmpOBJ,float tmpSpeed,Vector3 tmpDirection,string tmpType,GameObject tmpCenter,string tmpControlVariable)
    {
        PersistentMoveUnit tmpPersistentRotateUnit = new PersistentMoveUnit(tmpOBJ, tmpSpeed, tmpDirection, tmpType, tmpCenter);
        // A second registration under the same name is ignored, so the first one stays.
        if (!PersistentMoveDic.ContainsKey(tmpControlVariable))
        {
            PersistentMoveDic.Add(tmpControlVariable, tmpPersistentRotateUnit);
        }
    }
	// Update is called once per frame
	void Update () {
        // Copies the keys so entries can be reached by index.
        List <string> tmpKeyList= new List<string>(PersistentMoveDic.Keys);
        for (int i = 0; i < PersistentMoveDic.Count; i++)
        {
            bool tmpPersistenRotateJudge = false;
            // The move is gated on the bool that BoolConversion returns.
            bool temPersistentRotateJudge = Motion_Compute.BoolConversion(VariableManager.GetValue(tmpKeyList[i]).ToString(), ref tmpPersistenRotateJudge);
            if (temPersistentRotateJudge)
            {
                // Pausing holds objects in place but keeps every registration.
                if (!Motion_Data.PauseControl)
                {
                    if (PersistentMoveDic[tmpKeyList[i]].moveType == string.Empty)
                    {
                        // Normalising means speed alone sets the distance per second: speed 2
                        // gives 2 units/s whatever the direction's length.
                        Vector3 tmpDirection = PersistentMoveDic[tmpKeyList[i]].moveDirection.normalized;
                        PersistentMoveDic[tmpKeyList[i]].moveOBJ.transform.Translate(tmpDirection * Time.deltaTime * PersistentMoveDic[tmpKeyList[i]].moveSpeed, Space.Self);
                    }
                    else
                    {
                        if (PersistentMoveDic[tmpKeyList[i]].moveType.ToLower() == "world")
                        {
                            Vector3 tmpDirection = PersistentMoveDic[tmpKeyList[i]].moveDirection.normalized;
                            PersistentMoveDic[tmpKeyList[i]].moveOBJ.transform.Translate(tmpDirection * Time.deltaTime * PersistentMoveDic[tmpKeyList[i]].moveSpeed, Space.World);
                        }
                        else
                        {
                            // Any other type reads the direction in referenceOBJ's local axes and
                            // applies it in world space, so referenceOBJ must be set for this
                            // case.
                            Vector3 tmpDirection = PersistentMoveDic[tmpKeyList[i]].referenceOBJ.transform.TransformDirection(PersistentMoveDic[tmpKeyList[i]].moveDirection).normalized;
                            PersistentMoveDic[tmpKeyList[i]].moveOBJ.transform.Translate(tmpDirection * Time.deltaTime * PersistentMoveDic[tmpKeyList[i]].moveSpeed, Space.World);
                        }
                    }
                }
            }
        }
	}
}
/// <summary>
/// Holds one registration's settings, read each frame by PersistentMove.Update.
/// </summary>
public class PersistentMoveUnit
{
    public GameObject moveOBJ;
    public float moveSpeed;
    public Vector3 moveDirection;
    public string moveType;
    public GameObject referenceOBJ;
    public PersistentMoveUnit(GameObject tmpOBj,float tmpSpeed,Vector3 tmpDirection,string tmpType,GameObject tmpCenter)
    {
        this.moveOBJ = tmpOBj;
        this.moveSpeed = tmpSpeed;
        this.moveDirection = tmpDirection;
        this.moveType = tmpType;
        this.referenceOBJ = tmpCenter;
    }
}
