/*
 * Rotates registered objects every frame while each one's control variable reads as true and the
 * platform is not paused. AddPersistentRotate stores a unit under its control variable name.
 * Update reads that variable through VariableManager and Motion_Compute.BoolConversion, then calls
 * RotateAround with speed × frame time as the angle in degrees. The type string picks the axis
 * frame and the pivot.
 */
using UnityEngine;
using System.Collections.Generic;
using Motion.MotionPlatform;

public class PersistentRotate : MonoBehaviour
{
    /// <summary>
    /// Keyed by control variable name. There is no Clear here, so entries stay for this component's
    /// lifetime.
    /// </summary>
    private Dictionary<string, PersistentRotateUnit> PersistentRotateDic = new Dictionary<string, PersistentRotateUnit>();
	// Use this for initialization
	void Start () {
	
	}
    public void AddPersistentRotate(GameObject tmpOBJ, float tmpSpeed, Vector3 tmpDirection, string tmpType, GameObject tmpCenter, string tmpControlVariable)
    {
        PersistentRotateUnit tmpPersistentRotateUnit = new PersistentRotateUnit(tmpOBJ, tmpSpeed, tmpDirection, tmpType, tmpCenter);
        // A duplicate name is ignored, so the first registration wins.
        if (!PersistentRotateDic.ContainsKey(tmpControlVariable))
        {
            PersistentRotateDic.Add(tmpControlVariable, tmpPersistentRotateUnit);
        }
    }
	// Update is called once per frame
	void Update () {
        // Copies the keys so entries can be reached by index.
        List<string> tmpKeyList= new List<string>(PersistentRotateDic.Keys);
        for (int i = 0; i < PersistentRotateDic.Count; i++)
        {
            bool tmpPersistenRotateJudge = false;
            // Rotation is gated on the bool that BoolConversion returns.
            bool temPersistentRotateJudge = Motion_Compute.BoolConversion(VariableManager.GetValue(tmpKeyList[i]).ToString(), ref tmpPersistenRotateJudge);
            if (temPersistentRotateJudge)
            {
                // Pausing freezes the rotation but keeps every registration.
                if (!Motion_Data.PauseControl)
                {
                    if (PersistentRotateDic[tmpKeyList[i]].rotateType == string.Empty || PersistentRotateDic[tmpKeyList[i]].rotateType.ToLower() == "own")
                    {
                        // With an empty type or "own" (any letter case) the axis is in the object's own local frame and the
                        // pivot is its own position, so it spins in place; an axis of (0,1,0)
                        // turns it about its current up.
                        Vector3 tempDircetion = PersistentRotateDic[tmpKeyList[i]].rotateOBJ.transform.TransformDirection(PersistentRotateDic[tmpKeyList[i]].rotateAxis);
                        PersistentRotateDic[tmpKeyList[i]].rotateOBJ.transform.RotateAround(PersistentRotateDic[tmpKeyList[i]].rotateOBJ.transform.position, tempDircetion, Time.deltaTime * PersistentRotateDic[tmpKeyList[i]].rotateSpeed);
                    }
                    else
                    {
                        if (PersistentRotateDic[tmpKeyList[i]].rotateType.ToLower() == "world")
                        {
                            // With "world" (any letter case) the axis is used as given in world
                            // space, still pivoting on the object itself.
                            Vector3 tempDircetion = PersistentRotateDic[tmpKeyList[i]].rotateAxis;
                            PersistentRotateDic[tmpKeyList[i]].rotateOBJ.transform.RotateAround(PersistentRotateDic[tmpKeyList[i]].rotateOBJ.transform.position, tempDircetion, Time.deltaTime * PersistentRotateDic[tmpKeyList[i]].rotateSpeed);
                        }
                        else
                        {
                            // Any other type reads the axis in rotateCenter's frame and pivots on
                            // rotateCenter's current position, so the object orbits it;
                            // rotateCenter must be set.
                            Vector3 tempDircetion = PersistentRotateDic[tmpKeyList[i]].rotateCenter.transform.TransformDirection(PersistentRotateDic[tmpKeyList[i]].rotateAxis);
                            PersistentRotateDic[tmpKeyList[i]].rotateOBJ.transform.RotateAround(PersistentRotateDic[tmpKeyList[i]].rotateCenter.transform.position, tempDircetion, Time.deltaTime * PersistentRotateDic[tmpKeyList[i]].rotateSpeed);
                        }
                    }
                }
            }
        }
	}
    
}
/// <summary>
/// Holds one rotation registration's settings, read each frame by PersistentRotate.Update.
/// </summary>
public class PersistentRotateUnit
{
    public GameObject rotateOBJ;
    public float rotateSpeed;
    public Vector3 rotateAxis;
    public string rotateType;
    public GameObject rotateCenter;
    public PersistentRotateUnit(GameObject tmpOBj, float tmpSpeed, Vector3 tmpDirection, string tmpType, GameObject tmpCenter)
    {
        this.rotateOBJ = tmpOBj;
        this.rotateSpeed = tmpSpeed;
        this.rotateAxis = tmpDirection;
        this.rotateType = tmpType;
        this.rotateCenter = tmpCenter;
    }

}
