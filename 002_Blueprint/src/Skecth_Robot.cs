/*
 * Animates the on-screen assistant figure and shows its text hints. Update cycles the sprite
 * frames of the current state every _spaceTime seconds and, when a total time is set, falls back
 * to the looping 待机 state afterwards; SetUGUISprite switches state. SetUGUIText shows hint text
 * through coroutines, stopping any earlier one first. Its 教提示 branch is also what loads the hint
 * tables from the project's 提示.xls, so it must run before the 练 and 考核成绩 branches that read those
 * tables.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Blueprint.Data;
using Motion.MotionPlatform;
using UnityEngine;
using UnityEngine.UI;

public class Skecth_Robot : MonoBehaviour
{
    /// <summary>
    /// Maps a state name to its animation frames and is filled once in Start; Update indexes it by
    /// _currentType, so only the five names loaded there are valid states.
    /// </summary>
    Dictionary<string, List<Sprite>> _robotSpriteDic = new Dictionary<string, List<Sprite>>();
    Dictionary<string, List<string>> _robotStringDic = new Dictionary<string, List<string>>();
    GameObject _robotOBJ;
    string _currentType;
    int _currentIndex;                  // 当前图片下标
    float _currentTime;                 // 当前时间
    float _currentTotalTime;            // 当前语音总时间
    float _spaceTime;                   // 每帧间隔时间
    float _totalTime = 0;               // 待机总时间
    GameObject _tipsOBJ;                // 提示文本
    FunctionManager st_FuncManager;     // 方法管理类
    /// <summary>
    /// Length of the current run of correct answers, used to pick the praise line; a wrong answer
    /// or ExerciseInit resets it.
    /// </summary>
    int _currentCorrectCount = 0;       // 当前答对题目数

    void Start()
    {
        // 获取小爱同学GameObject
        _robotOBJ = Blueprint.framework.impl.UGUITools.Find("Canvas.Panel_Task.Image_Robot");
        // 获取待机小爱同学的贴图文件


        List<Sprite> tmpNormalList = new List<Sprite>();
        LoadSpriteList("_Sketch/Texture/Robot/待机",ref tmpNormalList);
        _robotSpriteDic.Add("待机", tmpNormalList);

        // 获取胜利小爱同学的贴图文件
        List<Sprite> tmpSuccessList = new List<Sprite>();
        LoadSpriteList("_Sketch/Texture/Robot/胜利",ref tmpSuccessList);
        _robotSpriteDic.Add("胜利", tmpSuccessList);

        // 获取失败小爱同学的贴图文件
        List<Sprite> tmpFailList = new List<Sprite>();
        LoadSpriteList("_Sketch/Texture/Robot/失败", ref tmpFailList);
        _robotSpriteDic.Add("失败", tmpFailList);

        // 获取说话小爱同学的贴图文件
        List<Sprite> tmpSpeakList = new List<Sprite>();
        LoadSpriteList("_Sketch/Texture/Robot/说话2",ref tmpSpeakList);
        _robotSpriteDic.Add("说话", tmpSpeakList);

        // 获取隐藏小爱同学的贴图文件
        List<Sprite> tmpHideList = new List<Sprite>();
        LoadSpriteList("_Sketch/Texture/Robot/隐藏",ref tmpHideList);
        _robotSpriteDic.Add("隐藏", tmpHideList);

        _tipsOBJ = Blueprint.framework.impl.UGUITools.Find("Canvas.Panel_Task.Exercise.Text_ExerciseTip");
        st_FuncManager = FuncPara.Main_GameObject.GetComponent<FunctionManager>();

        // 默认隐藏
        SetUGUISprite("隐藏", 0.04f);

    }

    /// <summary>
    /// 加载贴图数组
    /// </summary>
    /// <param name="tmpPath"></param>
    /// <param name="tmpList"></param>
    private void LoadSpriteList(string tmpPath,ref List<Sprite> tmpList)
    {
        tmpList.Clear();

        //获取文件路径
        DirectoryInfo dir = new DirectoryInfo(Application.dataPath + "/Resources/" + tmpPath);
        if (!dir.Exists)
        {
            // Outside the editor the folder is not on disk, so load the sprites from Resources.
            tmpList.AddRange(Resources.LoadAll<Sprite>(tmpPath));
            return;
        }
        // Frame order is whatever order GetFiles returns for the folder.
        FileInfo[] fileInfo = dir.GetFiles();

        for (int j = 0; j < fileInfo.Length; j++)
        {
            string tmpName = fileInfo[j].FullName;
            if (fileInfo[j].FullName.EndsWith(".png"))
            {
                // Turns the absolute file path into a Resources path by cutting the
                // Assets/Resources prefix and the .png extension, so
                // <dataPath>/Resources/_Sketch/Texture/Robot/待机/a.png becomes
                // _Sketch/Texture/Robot/待机/a.
                tmpName = tmpName.Substring((Application.dataPath + "/Resources/").Length);
                tmpName = tmpName.Substring(0, tmpName.Length - 4);
                tmpList.Add((Sprite)Resources.Load(tmpName, typeof(Sprite)));
            }
        }
    }

    /// <summary>
    /// Reads the six named sheets of the workbook at tmpPath and stores each sheet's column-0
    /// cells, one per row, under the sheet name, replacing any earlier load.
    /// </summary>
    private void LoadStringList(string tmpPath)
    {
        _robotStringDic.Clear();
        NewExcelOperator tmpEO = new NewExcelOperator();
        string[] keyString = new string[6] { "教提示", "练成功提示","练失败提示","考核六十以下","考核六十八十","考核八十以上"};
        BlueTableSet tmpTableSet=tmpEO.ExcelReader(tmpPath, keyString);

        for (int i = 0; i < keyString.Length; i++)
        {
            // 初始化
            BlueTable tmpTable = tmpTableSet[keyString[i]];
            List<string> tmpList = new List<string>();
            for (int j = 0; j < tmpTable.RowCount; j++)
            {
                tmpList.Add(tmpTable[j][0]);
            }
            _robotStringDic.Add(keyString[i], tmpList);
        }
    }

    /// <summary>
    /// 设置新状态值
    /// </summary>
    /// <param name="tmpType">状态值【"待机","胜利","失败","说话","隐藏"】</param>
    /// <param name="tmpSpaceTime">播放速度</param>
    /// <param name="tmpTotalTime">播放总时间（0表示永久播放）</param>
    public void SetUGUISprite(string tmpType, float tmpSpaceTime, float tmpTotalTime = 0)
    {
        // Resetting the counters makes the new state start from its first frame.
        _currentType = tmpType;
        _spaceTime = tmpSpaceTime;
        _totalTime = tmpTotalTime;
        _currentTime = 0;
        _currentTotalTime = 0;
        _currentIndex = 0;
    }

    /// <summary>
    /// 练习状态初始化
    /// </summary>
    public void ExerciseInit()
    {
        _currentCorrectCount=0;
    }

    /// <summary>
    /// 设置文本框
    /// </summary>
    /// <param name="tmpType">状态值【教提示】</param>
    /// <param name="tmpContent">文本内容</param>
    /// <param name="tmpTotalTime">文本播放时间</param>
    public void SetUGUIText(string tmpType, string tmpContent = "", float tmpTotalTime = 0)
    {
        // Stopping all coroutines first ends the endless 教提示 cycle and any pending auto-hide, so
        // only the latest hint stays live.
        StopAllCoroutines();
        if (tmpType == "教提示")
        {
            LoadStringList(Application.dataPath + "/Resources/_Sketch" + "/" + MotionPlatformData.projectName + "/_项目配置/提示.xls");
            StartCoroutine(StartCirculation());
        }
        else if (tmpType == "教暂停")
        {
            StartCoroutine(StartShowTips(tmpContent, tmpTotalTime));

        }
        else if (tmpType == "练成功提示")
        {
            string tmpValue = string.Empty;

            tmpValue = _robotStringDic[tmpType][_currentCorrectCount];
            _currentCorrectCount++;
            if (_currentCorrectCount >= _robotStringDic[tmpType].Count - 1)
            {
                _currentCorrectCount = _robotStringDic[tmpType].Count - 1;
            }
            StartCoroutine(StartShowTips(tmpValue, tmpTotalTime));
        }
        else if (tmpType == "练失败提示")
        {
            // A wrong answer ends the streak, so the next praise starts again from the first line.
            // Random.Range with int bounds excludes the upper one, so any failure line can be
            // picked.
            _currentCorrectCount = 0;

            string tmpValue = string.Empty;
            int tmpIndex = Random.Range(0, _robotStringDic[tmpType].Count);
            tmpValue = _robotStringDic[tmpType][tmpIndex];
            StartCoroutine(StartShowTips(tmpValue, tmpTotalTime));
        }
        else if (tmpType == "帮助")
        {
            StartCoroutine(StartShowTips(tmpContent, tmpTotalTime));
        }
        else if (tmpType == "考核提示")
        {
            StartCoroutine(StartShowTips(tmpContent, tmpTotalTime));
        }
        else if (tmpType == "考核成绩")
        {
            string tmpValue = string.Empty;
            // Here tmpContent is not the text to show but a sheet key, one of the three 考核 score
            // bands, and a random line from that sheet is shown.
            int tmpIndex = Random.Range(0, _robotStringDic[tmpContent].Count);
            tmpValue = _robotStringDic[tmpContent][tmpIndex];
            StartCoroutine(StartShowTips(tmpValue, tmpTotalTime));
        }
        else if (tmpType == "考核时间")
        {
            StartCoroutine(StartShowTips(tmpContent, tmpTotalTime));
        }
    }

    /// <summary>
    /// Shows each teaching hint for 5 s and voices it through FunctionManager, then wraps from the
    /// last hint back to the first, so it never ends on its own; only a stop such as the one in
    /// SetUGUIText ends it. An empty list ends it at once.
    /// </summary>
    IEnumerator StartCirculation()
    {

        int i = 0;
        while (i < _robotStringDic["教提示"].Count)
        {
            string tmpTips = _robotStringDic["教提示"][i];
            _tipsOBJ.GetComponent<Text>().text = tmpTips;
            // 调用方法管理里的语音方法
            st_FuncManager.Voice(tmpTips);
            yield return new WaitForSeconds(5f);
            if (i == _robotStringDic["教提示"].Count - 1)
            {
                i = -1;
            }
            i++;
        }
        yield return new WaitForSeconds(0.02f);

    }

    /// <summary>
    /// With totalTime at or below 0 the text simply stays; otherwise the text's parent panel is
    /// hidden after totalTime seconds, and this coroutine never shows it again.
    /// </summary>
    IEnumerator StartShowTips(string tmpTips, float totalTime)
    {
        _tipsOBJ.GetComponent<Text>().text = tmpTips;

        if (totalTime <= 0)
        {

        }
        else
        {
            yield return new WaitForSeconds(totalTime);
            _tipsOBJ.transform.parent.gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(0.02f);
    }

    private void Update()
    {
        // Both branches advance one frame whenever more than _spaceTime has built up, so 0.04
        // gives about 25 frames per second; only the timed branch also ends the state.
        if (_totalTime == 0)
        {
            // 待机状态{永久播放}
            _currentTime += Time.deltaTime;
            _currentTotalTime += Time.deltaTime;

            if (_currentTime > _spaceTime)
            {
                _currentTime = 0;
                _currentIndex++;
                if (_currentIndex >= _robotSpriteDic[_currentType].Count)
                {
                    _currentIndex = 0;
                }
            }
        }
        else
        {
            _currentTime += Time.deltaTime;
            _currentTotalTime += Time.deltaTime;

            if (_currentTime > _spaceTime)
            {
                _currentTime = 0;
                _currentIndex++;
                if (_currentIndex >= _robotSpriteDic[_currentType].Count)
                {
                    _currentIndex = 0;
                }
            }

            // Once the timed state has run longer than _totalTime, the figure returns to the
            // looping 待机 state at 0.04 s per frame.
            if (_currentTotalTime > _totalTime)
            {
                SetUGUISprite("待机", 0.04f, 0f);
            }
        }

        _robotOBJ.GetComponent<Image>().sprite = _robotSpriteDic[_currentType][_currentIndex];

    }
}
