/*
 * Stores the branch numbers offered by the current step and, after the motion, appends the first
 * one to the static currentBranch path. For example, Initial("2|5", ...) followed by
 * InvalidAfterMotion gives "2", and a later step offering "1" makes it "2_1". Initial also raises
 * show and clears selectBranch for other code to read.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 分支
/// </summary>
public class Branch : MonoBehaviour {
    Dictionary<string, string> branchDic = new Dictionary<string, string>();
    public static bool show;
    public static bool selectBranch;
    public static string currentBranch;//当前的Text分支
    
    
	void Start () {
        currentBranch = string.Empty;
	}

    public void Initial(string branchNumber, string branchTips)
    {   
        branchDic.Clear();
        // Numbers and tips are paired by index; a repeated number keeps its first tip.
        string[] numbers = branchNumber.Split('|');
        string[] tips = branchTips.Split('|');
        for (int i = 0; i < numbers.Length; i++)
        {
            if (!branchDic.ContainsKey(numbers[i]))
                branchDic.Add(numbers[i],tips[i]);
        }
        show = true;
        selectBranch = false;
        Debug.Log("Branch:" + branchDic.Count);
    }
    public void Clear()
    {
        branchDic.Clear();
    }


    public void InvalidAfterMotion()
    {
        if (branchDic.Count > 0)
        {
            // Takes the first key in the dictionary's enumeration order; the path gets an
            // underscore only when it is not empty.
            List<string> key = new List<string>(branchDic.Keys);
            if (currentBranch == string.Empty)
            {
                currentBranch = key[0];
            }
            else
            {
                currentBranch = currentBranch + "_" + key[0];
            }
        }
        // The offers are cleared, so a second call without a new Initial leaves the path
        // unchanged.
        Clear();
    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnGUI()
    {
    }
}
