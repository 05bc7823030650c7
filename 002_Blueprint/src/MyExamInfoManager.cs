/*
 * Loads exam records from ExamInfo.json into per-case lists, keeps each student's best attempt per
 * case, and ranks students by total score and by average score rate, with shorter total time
 * breaking ties. Initial must run first so that filePath is set. StartExam then adds an in-memory
 * attempt, and RecordPhaseExamInfo fills it phase by phase, rewriting the record, re-ranking
 * and opening the phase's evaluation (MyAward) after each new phase. The static dictionaries are shared with the query methods, which read the
 * sorted lists to place the current student and rate the result through GetEvaluationString.
 */
using Blueprint.Data;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Blueprint.extension.Tools;
using Motion.MotionPlatform;

public class MyExamInfoManager : MonoBehaviour {
    /// <summary>
    /// Fruit totals summed over every case of the top student by total score, refreshed by each
    /// SortDicionary run.
    /// </summary>
    public static int rankingStrawberryCount = 0;
    public static int rankingAppleCount = 0;
    public static int rankingWatermelonCount = 0;

    /// <summary>
    /// Attempts keyed by case name; after CaseSortDictionary each list is ordered by score
    /// descending, then by total time ascending.
    /// </summary>
    public static Dictionary<string, List<ExamInfo>> dicExamInfo = new Dictionary<string, List<ExamInfo>>();
    /// <summary>
    /// Student name, then case name, maps to that student's best attempt: the highest total score,
    /// with lower total time breaking ties.
    /// </summary>
    public static Dictionary<string, Dictionary<string, ExamInfo>> dicUserExamInfo = new Dictionary<string, Dictionary<string, ExamInfo>>();

    /// <summary>
    /// 学生总分排名
    /// </summary>
    public static Dictionary<string, int> dicTotalScoreRanking = new Dictionary<string, int>();
    /// <summary>
    /// 学生平均得分率排名
    /// </summary>
    public static Dictionary<string, float> dicAverageScoreRanking = new Dictionary<string, float>();

    /// <summary>
    /// The attempt begun by StartExam; RecordPhaseExamInfo and GetCurrentRanking need StartExam to
    /// have run first.
    /// </summary>
    private ExamInfo currentExamInfo;

    private string filePath;
    /// <summary>
    /// Must be called before StartExam or any phase record, because WirteExamInfo writes to
    /// filePath.
    /// </summary>
    public void Initial()
    {
        filePath = Application.dataPath + "/StreamingAssets/ExamInfo.json";
        ReadExamInfo();
    }

    private void ReadExamInfo()
    {
        // Rebuilt on every read; when the file is missing the dictionary stays empty and no
        // ranking is built.
        dicExamInfo = new Dictionary<string, List<ExamInfo>>();
        if (File.Exists(filePath))
        {
            JsonOperator jsonOperator = new JsonOperator();
            
            BlueTableSet blueTableSet = jsonOperator.Blue_JsonReader(filePath);

            for (int i = 0; i < blueTableSet.Count; i++)
            {
                // IDs have the form name~ID~time~case as written by WirteExamInfo, so part 3 is
                // the case name.
                string[] names = blueTableSet[i].ID.Split('~');
                string caseName = names[3];
                if (!dicExamInfo.ContainsKey(caseName))
                {
                    List<ExamInfo> list = new List<ExamInfo>();
                    dicExamInfo.Add(caseName, list);
                }

                ExamInfo examInfo = new ExamInfo();
                // Column order in row 0 matches the title array in WirteExamInfo: name, ID, time,
                // case, four phase maps, three fruit totals, then score.
                examInfo.studentName = blueTableSet[i][0][0].ToString();
                examInfo.studentID = blueTableSet[i][0][1].ToString();
                examInfo.timeString = blueTableSet[i][0][2].ToString();
                examInfo.caseName = blueTableSet[i][0][3].ToString();
                examInfo.dicPhaseTime = new Dictionary<string, int>(StringToDictionart(blueTableSet[i][0][4].ToString()));
                examInfo.dicPhaseApple = new Dictionary<string, int>(StringToDictionart(blueTableSet[i][0][5].ToString()));
                examInfo.dicPhaseStrawberry = new Dictionary<string, int>(StringToDictionart(blueTableSet[i][0][6].ToString()));
                examInfo.dicPhaseWatermelon = new Dictionary<string, int>(StringToDictionart(blueTableSet[i][0][7].ToString()));
                examInfo.appleCount = int.Parse(blueTableSet[i][0][8].ToString());
                examInfo.strawberryCount = int.Parse(blueTableSet[i][0][9].ToString());
                examInfo.watermelonCount = int.Parse(blueTableSet[i][0][10].ToString());
                examInfo.totalScore = int.Parse(blueTableSet[i][0][11].ToString());
                // Total time is not stored in the file, so it is rebuilt as the sum of the phase
                // times.
                examInfo.totalTime = 0;
                foreach (KeyValuePair<string, int> data in examInfo.dicPhaseTime)
                {
                    examInfo.totalTime += data.Value;
                }

                dicExamInfo[caseName].Add(examInfo);
            }

            SortDicionary();
        }
    }

    private void SortDicionary()
    {
        // Iterating a copy keeps the loop independent of any later reassignment of dicExamInfo
        // entries.
        Dictionary<string, List<ExamInfo>> tmpExaminfo = new Dictionary<string, List<ExamInfo>>(dicExamInfo);
        dicUserExamInfo = new Dictionary<string, Dictionary<string, ExamInfo>>();

        #region 获取每位学生 最高总得分 考试信息

        foreach (KeyValuePair<string, List<ExamInfo>> data in tmpExaminfo)
        {
            string caseName = data.Key;
            List<ExamInfo> examInfo = data.Value;

            for (int i = 0; i < examInfo.Count; i++)
            {
                string userName = examInfo[i].studentName;
                int totalScore = examInfo[i].totalScore;

                if (!dicUserExamInfo.ContainsKey(userName))
                {
                    Dictionary<string, ExamInfo> dic = new Dictionary<string, ExamInfo>();
                    dicUserExamInfo.Add(userName, dic);
                }

                if (dicUserExamInfo[userName].ContainsKey(caseName))
                {
                    // The kept attempt is replaced only by a higher score, or by an equal score in
                    // less time; for example, 80 in 300 and 80 in 250 keep the 250 attempt.
                    if (totalScore > dicUserExamInfo[userName][caseName].totalScore
                        || (examInfo[i].totalScore == dicUserExamInfo[userName][caseName].totalScore
                        && examInfo[i].totalTime < dicUserExamInfo[userName][caseName].totalTime))
                    {
                        dicUserExamInfo[userName][caseName] = examInfo[i];
                    }
                }
                else
                {
                    dicUserExamInfo[userName].Add(caseName, examInfo[i]);
                }

            }
        }
        #endregion


        #region 计算排名
        dicTotalScoreRanking = new Dictionary<string, int>();
        dicAverageScoreRanking = new Dictionary<string, float>();
        Dictionary<string, int> dictotalTimeRanking = new Dictionary<string, int>();
        foreach (KeyValuePair<string, Dictionary<string, ExamInfo>> data in dicUserExamInfo)
        {
            float totalScore = 0;
            int totalTime = 0;
            float averageScore = 0;

            //对每一个案例进行综合
            foreach (KeyValuePair<string, ExamInfo> caseExam in dicUserExamInfo[data.Key])
            {
                totalScore += caseExam.Value.totalScore;
                totalTime += caseExam.Value.totalTime;

                // Each case adds its percentage of the case maximum, and the sum is divided by the
                // number of cases; cases at 80 and 60 give 70.
                averageScore += GetCaseScore(caseExam.Value.totalScore, caseExam.Key);
            }
           
            dicTotalScoreRanking.Add(data.Key, (int)totalScore);
            dictotalTimeRanking.Add(data.Key, totalTime);
            dicAverageScoreRanking.Add(data.Key, averageScore / dicUserExamInfo[data.Key].Count);
        }


        //字典构造
        string[] scoreRankNames = new string[dicTotalScoreRanking.Count];
        // Insertion sort: each student is placed before the first earlier entry that has a lower
        // score, or an equal score and a longer total time, and the entries from there up to i
        // shift down one place.
        int[] score = new int[dicTotalScoreRanking.Count];
        List<string> tmpKey = new List<string>(dicTotalScoreRanking.Keys);
        for (int i = 0; i < dicTotalScoreRanking.Count; i++)
        {

            scoreRankNames[i] = tmpKey[i];
            score[i] = dicTotalScoreRanking[tmpKey[i]];

            for (int j = 0; j < i; j++)
            {
                if (score[i] > score[j] || (score[i] == score[j] && dictotalTimeRanking[scoreRankNames[i]] < dictotalTimeRanking[scoreRankNames[j]]))
                {
                        // The snapshot lets the shift read the old positions; for example, scores
                        // [90,70] plus a new 80 at i=2 end as [90,80,70].
                        string[] tmpUserNames = new string[scoreRankNames.Length];
                        int[] tmpscore = new int[score.Length];
                        for (int k = 0; k < scoreRankNames.Length; k++)
                        {
                            tmpUserNames[k] = scoreRankNames[k];
                            tmpscore[k] = score[k];
                        }
                        scoreRankNames[j] = scoreRankNames[i];
                        score[j] = score[i];
                        for (int k = j + 1; k <= i; k++)
                        {
                            scoreRankNames[k] = tmpUserNames[k - 1];
                            score[k] = tmpscore[k - 1];
                        }

                        break;
                }
            }
        }
        // Rebuilt in ranked order, because later code reads the keys in insertion order to get
        // rank positions.
        dicTotalScoreRanking = new Dictionary<string, int>();
        for (int i = 0; i < scoreRankNames.Length; i++)
        {
            dicTotalScoreRanking.Add(scoreRankNames[i], score[i]);
        }


        // tmpKey still lists students in the order the averages were added, so this sort starts
        // from the same order as the score sort.
        string[] averageRankNames = new string[dicAverageScoreRanking.Count];
        float[] averageScores = new float[dicAverageScoreRanking.Count];
        for (int i = 0; i < dicAverageScoreRanking.Count; i++)
        {
            averageRankNames[i] = tmpKey[i];
            averageScores[i] = dicAverageScoreRanking[tmpKey[i]];

            for (int j = 0; j < i; j++)
            {
                // Same rule as the score sort: a higher average wins, and an equal average is
                // decided by the shorter total time.
                if (averageScores[i] > averageScores[j] || (averageScores[i] == averageScores[j] && dictotalTimeRanking[averageRankNames[i]] < dictotalTimeRanking[averageRankNames[j]]))
                {
                    string[] tmpUserNames = new string[averageRankNames.Length];
                    float[] tmpscore = new float[averageScores.Length];
                    for (int k = 0; k < averageRankNames.Length; k++)
                    {
                        tmpUserNames[k] = averageRankNames[k];
                        tmpscore[k] = averageScores[k];
                    }
                    averageRankNames[j] = averageRankNames[i];
                    averageScores[j] = averageScores[i];
                    for (int k = j + 1; k <= i; k++)
                    {
                        averageRankNames[k] = tmpUserNames[k - 1];
                        averageScores[k] = tmpscore[k - 1];
                    }
                    break;
                }
            }
        }

        // Rebuilt in ranked order, so GetUserTotalScoreInfo can take a student's rank from the key
        // position.
        dicAverageScoreRanking = new Dictionary<string, float>();
        for (int i = 0; i < averageRankNames.Length; i++)
        {
            dicAverageScoreRanking.Add(averageRankNames[i], averageScores[i]);
        }
        #endregion
        
        #region 雷达图所需信息
        rankingStrawberryCount = 0;
        rankingAppleCount = 0;
        rankingWatermelonCount = 0;
        // scoreRankNames[0] is the top student by total score, so at least one attempt must exist at
        // this point.
        foreach (KeyValuePair<string, ExamInfo> data in dicUserExamInfo[scoreRankNames[0]])
        {
            rankingStrawberryCount += data.Value.strawberryCount;
        }
        foreach (KeyValuePair<string, ExamInfo> data in dicUserExamInfo[scoreRankNames[0]])
        {
            rankingAppleCount += data.Value.appleCount;
        }
        foreach (KeyValuePair<string, ExamInfo> data in dicUserExamInfo[scoreRankNames[0]])
        {
            rankingWatermelonCount += data.Value.watermelonCount;
        }
        #endregion

        #region 对每个案例独立排序
        // Runs last, after the per-student best attempts are taken from the unsorted lists.
        CaseSortDictionary();
        #endregion

    }

    private void CaseSortDictionary()
    {
        // The loop reads a copy because it assigns new lists into dicExamInfo, which may not
        // change while it is being enumerated.
        Dictionary<string, List<ExamInfo>> tmpExaminfo = new Dictionary<string, List<ExamInfo>>(dicExamInfo);

        foreach (KeyValuePair<string, List<ExamInfo>> data in tmpExaminfo)
        {
            List<ExamInfo> list = data.Value;
            ExamInfo[] tmpList = new ExamInfo[list.Count];
            // Each list holds at least one attempt, because a case key is only ever added together
            // with its first attempt.
            tmpList[0] = list[0];

            for (int i = 1; i < list.Count; i++)
            {
                tmpList[i] = list[i];
                for (int j = 0; j < i; j++)
                {


                    // Attempts are ordered by score descending, then by time ascending, using the
                    // same shift-down insertion as the student rankings.
                    if (tmpList[i].totalScore > tmpList[j].totalScore || (tmpList[i].totalScore == tmpList[j].totalScore && tmpList[i].totalTime < tmpList[j].totalTime))
                    {
                        ExamInfo[] tmpOriginList = new ExamInfo[tmpList.Length];
                        for (int k = 0; k < tmpOriginList.Length; k++)
                        {
                            tmpOriginList[k] = tmpList[k];
                        }

                        tmpList[j] = tmpList[i];
                        for (int k = j + 1; k <= i; k++)
                        {
                            tmpList[k] = tmpOriginList[k - 1];
                        }
                        break;

                    }
                }
            }

            List<ExamInfo> newlist = new List<ExamInfo>();
            for (int i = 0; i < tmpList.Length; i++)
            {
                newlist.Add(tmpList[i]);
            }

            dicExamInfo[data.Key] = newlist;
        }

    }

    /// <summary>
    /// 获取目前该用户该次考试成绩在该任务排名
    /// </summary>
    public void GetCurrentRanking()
    {
        int rankingInt = -1;
        // Finds the current attempt in the sorted list for MotionPlatformData.taskName by its timeString;
        // rankingInt stays -1 if it is not found.
        for (int i = 0; i < dicExamInfo[MotionPlatformData.taskName].Count; i++)
        {
            if (currentExamInfo.timeString == dicExamInfo[MotionPlatformData.taskName][i].timeString)
            {
                rankingInt = i + 1;
                break;
            }
        }
        FuncPara.currentRankingInt = rankingInt;
        // Ranks 1 to 5 keep their number, and any rank past 5 becomes "6"; a rank of -1 also
        // passes this test and becomes "-1".
        if (rankingInt <= 5)
        {
            FuncPara.currentRankingString = rankingInt.ToString();
        }
        else
        {
            FuncPara.currentRankingString = "6";
        }
    }

    /// <summary>
    /// 获取该用户综合排名 
    /// </summary>
    public static void GetUserTotalScoreInfo()
    {
        List<string> tmpKey = new List<string>(dicAverageScoreRanking.Keys);

        // The rank is 1-based; IndexOf gives -1 for an unknown name, which yields 0.
        FuncPara.rankingStuNumber = tmpKey.IndexOf(FuncPara.studentName) + 1;

        FuncPara.rankingStrawberryCount = 0;
        FuncPara.rankingAppleCount = 0;
        FuncPara.rankingWatermelonCount = 0;
        // The fruit totals are summed over the student's best attempt in every case.
        foreach (KeyValuePair<string, ExamInfo> caseExam in dicUserExamInfo[FuncPara.studentName])
        {
            FuncPara.rankingStrawberryCount += caseExam.Value.strawberryCount;
            FuncPara.rankingAppleCount += caseExam.Value.appleCount;
            FuncPara.rankingWatermelonCount += caseExam.Value.watermelonCount;
        }
        // The average score rate is already a percentage, so it is rated against 100.
        FuncPara.rankingString = GetEvaluationString(dicAverageScoreRanking[FuncPara.studentName], 100f);
    }

    /// <summary>
    /// 获取该用户每个案例平均得分率
    /// </summary>
    public static void GetUserCaseInfo(string caseName)
    {
        FuncPara.rankingStuNumber = -1;
        // The lists are sorted, so the first match is the student's best-placed attempt in this
        // case, and i + 1 is that rank.
        for (int i = 0; i < dicExamInfo[caseName].Count; i++)
        {
            if (dicExamInfo[caseName][i].studentName == FuncPara.studentName)
            {
                FuncPara.rankingStuNumber = i + 1;
                break;
            }
        }

        FuncPara.rankingStrawberryCount = 0;
        FuncPara.rankingAppleCount = 0;
        FuncPara.rankingWatermelonCount = 0;
        foreach (KeyValuePair<string, ExamInfo> caseExam in dicUserExamInfo[FuncPara.studentName])
        {
            // Fruit totals are taken only from the case named in FuncPara.selectTask, using the
            // student's best attempt there.
            if (caseExam.Key != FuncPara.selectTask)
            {
                continue;
            }
            FuncPara.rankingStrawberryCount += caseExam.Value.strawberryCount;
            FuncPara.rankingAppleCount += caseExam.Value.appleCount;
            FuncPara.rankingWatermelonCount += caseExam.Value.watermelonCount;
        }
        if (FuncPara.rankingStuNumber >= 1)
        {
            // Rates the found attempt's percentage of the case maximum against 100; nothing is
            // rated when the student has no attempt.
            FuncPara.rankingString = GetEvaluationString(GetCaseScore(dicExamInfo[caseName][FuncPara.rankingStuNumber - 1].totalScore, caseName), 100f);
        }

    }

    /// <summary>
    /// 获取案例平均得分率
    /// </summary>
    /// <param name="totalScore"></param>
    /// <param name="caseName"></param>
    /// <returns></returns>
    public static int GetCaseScore(int totalScore, string caseName)
    {
        float tmpCaseScore = 0;
        tmpCaseScore = ExamClass.GetCaseScore(caseName);
        // Percentage of the case maximum from ExamClass, truncated to an int; 45 out of 60 gives
        // 75.
        return (int)(totalScore / tmpCaseScore * 100f);
    }

    /// <summary>
    /// 获取学生个人在该次考试中对于当前阶段的评价
    /// </summary>
    /// <param name="phaseName"></param>
    /// <returns></returns>
    public static string GetCasePhaseEvaluation(string phaseName)
    {
        float currentPhaseCount;
        // A non-empty phase name rates the current phase counts against the operation scores of
        // that phase; an empty name rates the whole-exam totals against all scores.
        if (phaseName != string.Empty)
        {
            // Uses the same weights as the exam score: watermelon 10, apple 5, strawberry 1.
            currentPhaseCount = FuncPara.appleCount * 5 + FuncPara.watermelonCount * 10 + FuncPara.strawberryCount;
        }
        else
        {
            currentPhaseCount = FuncPara.totalAppleCount * 5 + FuncPara.totalWatermelonCount * 10 + FuncPara.totalStrawberryCount;
        }


        float tmpCasePhaseScore = 0;
        foreach (KeyValuePair<string, float> data in ExamClass.OperationScore)
        {
            if (phaseName != string.Empty)
            {
                // Phase scores are matched by the key prefix ID_<phase>_, and each value is
                // truncated to an int before it is added.
                if (data.Key.StartsWith("ID_" + phaseName + "_"))
                {
                    tmpCasePhaseScore += (int)data.Value;
                }
            }
            else
            {
                tmpCasePhaseScore += (int)data.Value;
            }
        }

        return GetEvaluationString(currentPhaseCount, tmpCasePhaseScore);
    }

    public static string GetEvaluationString(float currentPhaseCount, float tmpCasePhaseScore)
    {
        // A zero maximum returns the second-best grade instead of dividing by zero.
        if (tmpCasePhaseScore == 0)
        {
            return PlatformLanguage.IsEnglish ? "Great" : "学霸";
        }

        // Grades by ratio band: at least 0.9, 0.8, 0.7 or 0.6, otherwise the lowest; for example,
        // 42 of 50 is 0.84 and lands in the second band.
        if (currentPhaseCount / tmpCasePhaseScore >= 0.90f)
        {
            return PlatformLanguage.IsEnglish ? "Super" : "学神";
        }
        if (currentPhaseCount / tmpCasePhaseScore >= 0.80f && currentPhaseCount / tmpCasePhaseScore < 0.90f)
        {
            return PlatformLanguage.IsEnglish ? "Great" : "学霸";
        }
        if (currentPhaseCount / tmpCasePhaseScore < 0.80f && currentPhaseCount / tmpCasePhaseScore >= 0.70f)
        {
            return PlatformLanguage.IsEnglish ? "Ordinary" : "学酥";
        }
        if (currentPhaseCount / tmpCasePhaseScore < 0.70f && currentPhaseCount / tmpCasePhaseScore >= 0.60f)
        {
            return PlatformLanguage.IsEnglish ? "Fair" : "学弱";
        }
        return PlatformLanguage.IsEnglish ? "Bad" : "学渣";
    }

    /// <summary>
    /// 根据案例名称获得ID的个数
    /// </summary>
    /// <param name="caseName"></param>
    /// <returns></returns>
    public static int GetCasePhaseCount(string caseName)
    {
        // The phase count is the row count of the case's CID sheet, cached per case so the sheet
        // is read only once.
        if (!dicCasePhases.ContainsKey(caseName))
        {
            NewExcelOperator operater = new NewExcelOperator();
            BlueTable blueTable = operater.ExcelReader(MotionPlatformData.taskRootPath + caseName + "/C/CID.xls", "ID", "A", "D");

            // An empty or missing sheet is logged but still cached as 0.
            if (blueTable.RowCount == 0)
            {
                Debug.LogError(caseName + "，该案例的CID表格不存在，或为空，请检查! ");
            }
            if (!dicCasePhases.ContainsKey(caseName))
            {
                dicCasePhases.Add(caseName, blueTable.RowCount);
            }
        }

        return dicCasePhases[caseName];
    }

    /// <summary>
    /// 获得学生在该案例的CID表中已完成最大的ID数
    /// </summary>
    /// <param name="tmpStuName"></param>
    /// <param name="tmpCaseName"></param>
    /// <returns></returns>
    public static int getUserCasePorgress(string tmpStuName, string tmpCaseName)
    {
        // Returns the phase count of the student's attempt with the most recorded phases in this
        // case, or 0 when there is none.
        int tmpstep = 0; 
        if (dicExamInfo.ContainsKey(tmpCaseName))
        {
            for (var j = 0; j < dicExamInfo[tmpCaseName].Count; j++)
            {
                if (dicExamInfo[tmpCaseName][j].studentName == tmpStuName)
                {
                    if (dicExamInfo[tmpCaseName][j].dicPhaseTime.Count > tmpstep)
                    {
                        tmpstep = dicExamInfo[tmpCaseName][j].dicPhaseTime.Count;
                    }
                }
            }
        }
        return tmpstep;
    }


    public static Dictionary<string, int> dicCasePhases = new Dictionary<string, int>();

    #region 三个文件的读写操作
    /// <summary>
    /// 开始考试
    /// 记录下用户的 姓名、学号、案例名称、当前时间
    /// </summary>
    public void StartExam()
    {
        // The attempt joins the rankings right away with score and time 0, and is updated as
        // phases are recorded.
        this.currentExamInfo = new ExamInfo();

        this.currentExamInfo.studentName = FuncPara.studentName;
        this.currentExamInfo.studentID = FuncPara.studentID;

        // Time fields are joined by underscores without padding; the string also identifies this
        // attempt in GetCurrentRanking and forms part of the record ID.
        string timeString = string.Empty;
        timeString += DateTime.Now.Year + "_";
        timeString += DateTime.Now.Month + "_";
        timeString += DateTime.Now.Day + "_";
        timeString += DateTime.Now.Hour + "_";
        timeString += DateTime.Now.Minute + "_";
        timeString += DateTime.Now.Second;
        this.currentExamInfo.timeString = timeString;

        this.currentExamInfo.caseName = MotionPlatformData.taskName;
        this.currentExamInfo.totalTime = 0;

        if (!dicExamInfo.ContainsKey(this.currentExamInfo.caseName))
        {
            List<ExamInfo> list = new List<ExamInfo>();
            dicExamInfo.Add(this.currentExamInfo.caseName, list);
        }
        dicExamInfo[this.currentExamInfo.caseName].Add(this.currentExamInfo);

        SortDicionary();
    }

    /// <summary>
    /// 记录定位点ID的考试情况：需要记录下所选ID的次数、花费时间，是否协助完成
    /// </summary>
    /// <param name="phaseName"></param>
    public void RecordPhaseExamInfo(string phaseName)
    {
        // Each phase is recorded only once, and a repeated phase name is ignored.
        if (!currentExamInfo.dicPhaseTime.ContainsKey(phaseName))
        {
            this.currentExamInfo.dicPhaseTime.Add(phaseName, (int)FuncPara.levelTime);
            this.currentExamInfo.totalTime += (int)FuncPara.levelTime;

            // Per-phase values come from the phase counts that PhaseClear resets, so this must run
            // before those counts are cleared.
            this.currentExamInfo.dicPhaseApple.Add(phaseName, FuncPara.appleCount);
            this.currentExamInfo.dicPhaseStrawberry.Add(phaseName, FuncPara.strawberryCount);
            this.currentExamInfo.dicPhaseWatermelon.Add(phaseName, FuncPara.watermelonCount);

            this.currentExamInfo.appleCount = FuncPara.totalAppleCount;
            this.currentExamInfo.strawberryCount = FuncPara.totalStrawberryCount;
            this.currentExamInfo.watermelonCount = FuncPara.totalWatermelonCount;

            // The score uses the running totals: 2 watermelons, 3 apples and 4 strawberries give
            // 20 + 15 + 4 = 39.
            this.currentExamInfo.totalScore = FuncPara.totalAppleCount * 5 + FuncPara.totalWatermelonCount * 10 + FuncPara.totalStrawberryCount;

            // Rewrites this attempt's record with all phases so far, then re-ranks using the new
            // score and time.
            WirteExamInfo();

            SortDicionary();

            // 阶段评价
            FuncPara.levelString = GetCasePhaseEvaluation(phaseName);
            MyAward.ShowLevelEvaluation = true;
        }
    }

    private void WirteExamInfo()
    {
        JsonOperator jsonOP = new JsonOperator();
        // ReadExamInfo splits this ID on ~ and takes index 3 as the case name.
        string tmpID = currentExamInfo.studentName + "~" + currentExamInfo.studentID + "~" + currentExamInfo.timeString + "~" + currentExamInfo.caseName;
        string[] title = new string[12] { "studentName", "studentID", "timeString", "caseName", "dicPhaseTime", "dicPhaseApple", "dicPhaseStrawberry", "dicPhaseWatermelon", "appleCount", "strawberryCount", "watermelonCount", "totalScore" };
        // Twelve rows of one column each, in the same order as title and as ReadExamInfo reads
        // them back.
        string[,] data = new string[12, 1];
        for (int i = 0; i < 1; i++)
        {
            data[0, i] = currentExamInfo.studentName;
            data[1, i] = currentExamInfo.studentID;
            data[2, i] = currentExamInfo.timeString;
            data[3, i] = currentExamInfo.caseName;

            data[4, i] = DictionartToString(currentExamInfo.dicPhaseTime);
            data[5, i] = DictionartToString(currentExamInfo.dicPhaseApple);
            data[6, i] = DictionartToString(currentExamInfo.dicPhaseStrawberry);
            data[7, i] = DictionartToString(currentExamInfo.dicPhaseWatermelon);

            data[8, i] = currentExamInfo.appleCount.ToString();
            data[9, i] = currentExamInfo.strawberryCount.ToString();
            data[10, i] = currentExamInfo.watermelonCount.ToString();
            data[11, i] = currentExamInfo.totalScore.ToString();
        }

        jsonOP.JsonWriter(filePath, tmpID, title, data, false);
    }

    private string DictionartToString(Dictionary<string, int> tmpDic)
    {
        string tmpString = string.Empty;
        foreach (KeyValuePair<string, int> data in tmpDic)
        {
            if (tmpString == string.Empty)
            {
                // Pairs are written as key~value joined by semicolons; for example, {A:12, B:30}
                // becomes A~12;B~30.
                tmpString = data.Key + "~" + data.Value;
            }
            else
            {
                tmpString += ";" + data.Key + "~" + data.Value;
            }
        }

        return tmpString;
    }
    private Dictionary<string, int> StringToDictionart(string tmpString)
    {
        Dictionary<string, int> tmpDic = new Dictionary<string, int>();

        // Reverses DictionartToString, so every entry must have the key~value form with an integer
        // value.
        string[] tmpArray = tmpString.Split(';');
        for (int i = 0; i < tmpArray.Length; i++)
        {
            string[] tmp = tmpArray[i].Split('~');
            tmpDic.Add(tmp[0], int.Parse(tmp[1]));
        }

        return tmpDic;
    }
    #endregion
}

/// <summary>
/// One student's attempt at one case; the phase maps are keyed by phase name and filled by
/// RecordPhaseExamInfo.
/// </summary>
public class ExamInfo
{
    public string studentName;
    public string studentID;

    public string timeString;
    public string caseName;

    public Dictionary<string, int> dicPhaseTime = new Dictionary<string, int>();

    public Dictionary<string, int> dicPhaseApple = new Dictionary<string, int>();
    public Dictionary<string, int> dicPhaseStrawberry = new Dictionary<string, int>();
    public Dictionary<string, int> dicPhaseWatermelon = new Dictionary<string, int>();

    public int appleCount;
    public int strawberryCount;
    public int watermelonCount;

    public int totalScore;
    public float standTotalScore;
    /// <summary>
    /// Sum of the recorded phase times, each cast to an int before it is added.
    /// </summary>
    public int totalTime;
}

/// <summary>
/// Draws a list of textures as a looping frame animation in OnGUI, moving it left while it plays,
/// and plays eat or bomb sounds on the main object's AudioSource.
/// </summary>
public class MySpriteAnimation : MonoBehaviour
{
    private int currentIndex = 0;
    private List<Texture2D> myList = new List<Texture2D>();
    private Rect myRect;
    private Rect originRect;

    private float interval;
    private float currentTime = 0f;
    public bool show = false;

    private AudioClip eatAudio;
    private AudioClip bombAudio;

    private AudioSource audioSource;

    public void Initial(List<Texture2D> tmpList, Rect tmpRect, float tmpTime, bool tmpIsLoop)
    {
        // The list is copied, and the starting rect is kept so every loop can restore the original
        // position.
        this.myList = new List<Texture2D>(tmpList);
        this.myRect = tmpRect;
        this.originRect = tmpRect;

        this.interval = tmpTime;

        currentIndex = 0;
        currentTime = 0f;
        show = true;
        if (audioSource == null)
        {
            // The AudioSource and clips are fetched only once, so StartEatMusic needs Initial to
            // have run first.
            audioSource = FuncPara.Main_GameObject.GetComponent<AudioSource>();
        }
        if (eatAudio == null)
        {
            eatAudio = Resources.Load("_Sketch/MP3/eat") as AudioClip;
        }
        if (bombAudio == null)
        {
            bombAudio = Resources.Load("_Sketch/MP3/bomb") as AudioClip;
        }
    }

    public void StartEatMusic(bool isBomb = false)
    {
        audioSource.clip = eatAudio;
        audioSource.loop = false;
        if (isBomb)
        {
            audioSource.clip = bombAudio;
        }

        // Play starts only when the source is idle, so a call made during playback does not
        // restart the sound.
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (show)
        {
            currentTime += Time.deltaTime;
            // Moves left 5 pixels per frame interval; with an interval of 0.2 that is 25 pixels
            // per second.
            myRect.x -= Time.deltaTime * 1 * 5 / interval;
            if (currentTime >= interval)
            {
                currentIndex += 1;
                // After the last frame, both the index and the position reset, so each loop starts
                // again from the original rect.
                if (currentIndex >= myList.Count)
                {
                    currentIndex = 0;
                    myRect = originRect;
                }

                currentTime = 0;
            }

        }
    }

    private void OnGUI()
    {
        if (show)
        {
            // Relies on Initial having filled the list before show is set.
            GUI.DrawTexture(myRect, myList[currentIndex]);
        }
    }
}
