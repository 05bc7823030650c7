/*
 * Swaps the materials on a set of objects when the learner clicks one of the listed trigger parts.
 * InfoGet parses the table row first. It resolves each target object and builds its replacement
 * Material array up front in objMats, and it records whether the targets already show those
 * materials. SingleTrigger then passes single mouse-down clicks to MouseEvent. MouseEvent raycasts
 * from the ray camera and, on a name match, applies objMats through ChangeMats and clears
 * MotionPlatformData.triggerPlay to end the step. InfoGet must run before any event is handled, because
 * objMats and tempUnit are only filled there.
 */
using System.Collections.Generic;
using UnityEngine;
using Motion.MotionPlatform;

public class ClickChangeMatsTrigger : TriggerInfo
{
	TriggerUnit tempUnit = new TriggerUnit();
	/// <summary>
	/// Maps each target object to the full Material array it will receive. It is filled once in
	/// InfoGet and only read by ChangeMats.
	/// </summary>
	Dictionary<GameObject, Material[]> objMats = new Dictionary<GameObject, Material[]>();
	Camera rayCamera;
	GameObject clickObj;
	/// <summary>
	/// True when every target already shows the requested material names in the same order. While
	/// it is true, SingleTrigger ignores clicks.
	/// </summary>
	bool haveChangedMats = false;
	/// <summary>
	/// False only when column 7 reads "false" in any letter case. It decides how the swap is
	/// treated in exercise mode and whether it counts as a wrong input in the other mode.
	/// </summary>
	bool computerScore = false;
	public override void InfoGet(string triggerKeyStr, Blueprint.Data.BlueTableRow tmpDataRow)
	{
		// The offset shifts the configurable columns: 4 holds the trigger parts, 5 the target
		// objects, 6 the materials and 7 the scoring flag.
		int index = 1;
		tempUnit.ID = 0;
		bool isValid = true;
		tempUnit.TriggerType = InterData.GetTriggerType(tmpDataRow [2].ToString().ToUpper(), ref isValid);
		string objStringGroup = tmpDataRow [3 + index].ToString();
		if (objStringGroup == string.Empty) 
		{
			tempUnit.TriggerOjb = new string[] { };
		}
		else
		{
			// Trigger part names are separated by '&'. Each one gets a dynamic collider so that
			// the raycast in RayCollision can hit it.
			tempUnit.TriggerOjb = objStringGroup.Split('&');
		}
		for (int i = 0; i < tempUnit.TriggerOjb.Length; i++) {
			TriggerManager.AddDynamicCollider (tempUnit.TriggerOjb [i]);
		}
		// Starts by assuming the materials are already applied; any mismatch in count or name
		// below clears the flag.
		haveChangedMats = true;
		objMats.Clear ();
		string ObjGroup = tmpDataRow [4 + index].ToString();
		string matGroup = tmpDataRow [5 + index].ToString();
		// Objects split by '|' pair up by position with material groups, whose names are split by
		// ','. For example, objects "A|B" with materials "m1,m2|m3" give A two materials and B
		// one.
		string[] objNames = ObjGroup.Split('|');
		string[] matNames = matGroup.Split('|');
		for (int i = 0; i < objNames.Length; i++)
		{
			GameObject obj = GameObject.Find(objNames[i]);
			if (obj == null)
			{
				Debug.LogError (objNames[i] + "物体在场景中不存在");
				// Returning here skips the remaining pairs, the scoring flag and the registration
				// in triggerUnitList.
				return;
			}
			string[] mats = matNames[i].Split(',');
			Material[] matsArray = new Material[mats.Length];
			if (obj.GetComponent<Renderer>().materials.Length != mats.Length) {
				haveChangedMats = false;
			}
			for (int j = 0; j < mats.Length; j++) {
				if (haveChangedMats) {
					// Renderer.materials returns instanced copies whose names end in "
					// (Instance)", so the suffix is stripped before comparing them with the table
					// names.
					string currentMatName = obj.GetComponent<Renderer> ().materials [j].name.Replace (" (Instance)", string.Empty);
					if (mats [j] != currentMatName) {
						haveChangedMats = false;
					}
				}
				// When the recorded material's name matches, that same instance is reused.
				// Otherwise the material is loaded by name from the project's Resources folder.
				if(MotionManager.recordObjMatsDic.ContainsKey(obj))
				{                        
					string objCurrentMatName = MotionManager.recordObjMatsDic[obj][j].name.Replace (" (Instance)", string.Empty);;
					if (mats [j] == objCurrentMatName) {
						matsArray [j] = MotionManager.recordObjMatsDic [obj] [j];
					} 
					else {
						matsArray [j] = (Material)Resources.Load ("_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件/" + mats [j]);
					}
				}
				else {
					matsArray [j] = (Material)Resources.Load ("_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件/" + mats [j]);
				}
			}
			objMats.Add(obj, matsArray);
		}
        // Mark - 是否需要计分
        computerScore = true;
        if (tmpDataRow[6 + index].ToString().ToLower() == "false")
        {
            computerScore = false;
        }
        // End - 是否需要计分
        TriggerManager.triggerUnitList.Add (tempUnit);
	}

	public override void SingleTrigger(Event current_event)
	{
	   // Only a single click is accepted, and only while the targets still differ from the
	   // requested materials.
	   if(current_event.type == EventType.MouseDown && !haveChangedMats)
		{
			if(current_event.clickCount == 1)
			{
				if(tempUnit.TriggerType[0] == TriggerType.CLICKCHANGEMATS)
				{
					MouseEvent(tempUnit);
				}
			}
		}
	}

	public override void AfterMotionInvalid(bool triggerFinish)
	{

	}
	void ChangeMats()
	{
		List<GameObject> objKeys = new List<GameObject> (objMats.Keys);
		// Keys are copied into a list so that each object can be indexed by position while its
		// Material array is assigned.
		for (int i = 0; i < objMats.Count; i++) {
			objKeys [i].GetComponent<Renderer> ().materials = objMats [objKeys [i]];
		}
	}
	void MouseEvent(TriggerUnit trigger_unit)
	{
        if (trigger_unit.TriggerOjb != null && trigger_unit.TriggerOjb.Length > 0)
        {
			GameObject obj = RayCollision();
            if (obj)
            {
                for (int i = 0; i < trigger_unit.TriggerOjb.Length; i++)
                {
                    if (trigger_unit.TriggerOjb[i] == obj.name)
                    {
                        // Outside exercise tips, a hit always completes the step; a step without
                        // scoring is also flagged to ExamClass as a wrong input.
                        if (!ExerciseTips.IsExerciseTips())
                        {
                            MotionPlatformData.triggerPlay = false;
                            ChangeMats();
                            // Mark - 如果不是计分的情况下认为是错误动作
                            if (!computerScore)
                            {
                                ExamClass.WrongInput = true;
                                ExamClass.HaveInput = true;
                            }
                            // End - 如果不是计分的情况下认为是错误动作
                        }
                        else
                        {
                            // Mark - 如果是需要计分的动作在练习模式下就播放试错动作
                            if (computerScore)
                            {
                                MotionPlatformData.triggerPlay = false;
                                ChangeMats();
                            }
                            // End - 如果是需要计分的动作在练习模式下就播放试错动作
                            FuncPara.Main_GameObject.GetComponent<ExerciseTips>().StartExerciseTips(!MotionPlatformData.triggerPlay);
                        }
                        break;
                    }
                }
            }
        }
        else
        {
            MotionPlatformData.triggerPlay = false;
        }
	}
	GameObject RayCollision()
	{
		rayCamera = CameraObserver.GetRayCamera();
		Ray ray = rayCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
			return hit.collider.gameObject;
		else
			return null;
	}
}
