/*
 * Holds process-wide platform settings and the command-parsing registries loaded from the
 * platform's PlatformExtension.xls. On first use of the class, the static constructor clears the
 * registries and fills them once. Sheet ALLSHEET lists sheet names. Sheet MAIN maps each column
 * key to an index, its function names with three-character allow strings, its own allow string and
 * a synchronised flag. Each function named in MAIN then has its own sheet of sub-functions. The
 * three Allow methods answer, per key and state 0 to 2, by reading one character of the stored
 * string.
 */
using System.Collections.Generic;
using UnityEngine;
using Blueprint.Data;
using Motion.MotionPlatform.Tools;

namespace Motion.MotionPlatform
{
    public class Motion_Data
    {
        public static string GroupTable = "Group";
        public static string ID = "ID";
        /// <summary>
        /// 教学主表的Sheet名
        /// </summary>
        public static string TeachTable = "MAIN";
        /// <summary>
        /// 带ID页的Sheet中ID列的索引（B列），用于设置主键
        /// </summary>
        public static int IDRowColIndex = 1;
        /// <summary>
        /// 当前任务CID表中的表格ID列表
        /// </summary>
        public static List<string> TaskIDList = new List<string>();
        /// <summary>
        /// 是否在播放其他任务的特殊行
        /// </summary>
        public static bool IsSpecial = false;
        /// <summary>
        /// Appended to streamingAssetsPath + "/" + PlatformCode to locate the configuration
        /// workbook.
        /// </summary>
        public static string platformExtension = "/Extension/PlatformExtension.xls";
        /// <summary>
        /// 时间的列索引
        /// </summary>
        public static int TimeColIndex = 7;
        /// <summary>
        /// ID列的索引
        /// </summary>
        public static int IDColIndex = 1;
        /// <summary>
        /// 是否是自动程序
        /// </summary>
        public static bool IsAutoAssemble = false;
        /// <summary>
        /// 是否是自动程序
        /// </summary>
        public static bool IsAutoTime = false;
        /// <summary>
        /// 是否将程序激活到初始位置
        /// </summary>
        public static bool IsCreatePosition = false;

        /// <summary>
        /// ID页中ID号的个数
        /// </summary>
        public static int IDChartCount = 0;
        /// <summary>
        /// 任务的根路径
        /// </summary>
        public static string taskRootPath = "";
        /// <summary>
        /// 脚本列表中正在解析的项的索引
        /// </summary>
        public static int CurrentExcelIndex = 0;
        /// <summary>
        /// 是否是续开模式，只有续开模式才读取Position目录下的位置信息
        /// </summary>
        public static bool IsContinue = false;
        /// <summary>
        /// 续开模式下解析TMP类型
        /// </summary>
        public static string CurrentBranch = "";
        /// <summary>
        /// 变量解析使能
        /// </summary>
        public static bool IsVarProcess = false;
        /// <summary>
        /// 用于控制变量读取的表格
        /// </summary>
        public static int VarProcessTable = 1;
        /// <summary>
        /// 用于控制变量读取的行
        /// </summary>
        public static int VarProcessRow = 2;
        /// <summary>
        /// 运动数据暂停控制
        /// </summary>
        public static bool PauseControl = false;
        /// <summary>
        /// 所有Sheet的名称表
        /// </summary>
        public static List<string> AllSheetName = new List<string>();

        /// <summary>
        /// 激活运动机构
        /// </summary>
        public static bool MotionActive = false;

        /// <summary>
        /// 口令接收的速度比率
        /// </summary>
        public static float SpeedRate = 1.0f;

        /// <summary>
        /// 是否选择编辑模式
        /// </summary>
        public static bool isEditor = false;

        //Excel文件中，各sheet名称的存储，并判断后续带不带ID页
        public static List<string> MainIDRow = new List<string>();

        /// <summary>
        /// Every non-empty key from MAIN column A, including keys whose later cells failed. It may
        /// therefore list keys that are absent from the other MAIN dictionaries.
        /// </summary>
        public static List<string> MainSheetCol = new List<string>();

        //Excel文件中，各Sheet名称于列索引的对应存储
        public static Dictionary<string, int> MainColIndex = new Dictionary<string, int>();

        //Excel文件中，各页列项目的对应功能字典
        public static Dictionary<string, Dictionary<string, string>> MainColItem = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Excel文件中，各页列项目的不同工作状态允许字典
        /// </summary>
        public static Dictionary<string, string> MainItemAllow = new Dictionary<string, string>();
        /// <summary>
        /// From MAIN column E: true only for the text TRUE in any letter case, otherwise false. A
        /// key appears here only when its columns B, C and D all passed.
        /// </summary>
        public static Dictionary<string, bool> MainIsSynchronized = new Dictionary<string, bool>();
        /// <summary>
        /// 主页列索引功能类解析列表，用于读取描述表格
        /// </summary>
        public static List<string> FunctionList = new List<string>();
        /// <summary>
        /// 主页中功能类解析函数模糊分类化列表
        /// </summary>
        public static Dictionary<string, string> FucntionParseDic = new Dictionary<string, string>();

        //Function子目录
        /// <summary>
        /// 主页中各功能下子功能类字典
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> MotionFunctionClassDic = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// 主页中各功能下各子功能类不同状态的允许列表
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> MotionFunctionAllowDic = new Dictionary<string, Dictionary<string, string>>();


        /// <summary>
        /// 构造函数
        /// </summary>
        static Motion_Data()
        {
            // Runs once, on the first access to any static member. The workbook path uses
            // MotionPlatformData.PlatformCode as it is at that moment. Calling Clear later empties
            // the registries for good, because ExcelInit is private and called only here.
            Clear();
            ExcelInit();
        }

        public static void Clear()
        {
            AllSheetName.Clear();
            MainIDRow.Clear();
            MainSheetCol.Clear();
            MainColIndex.Clear();
            MainColItem.Clear();
            MainItemAllow.Clear();
            MainIsSynchronized.Clear();
            FunctionList.Clear();
            FucntionParseDic.Clear();
            MotionFunctionClassDic.Clear();
            MotionFunctionAllowDic.Clear();
        }
        /// <summary>
        /// Excel注册表加载，指令解析关键词注册表
        /// </summary>
        static void ExcelInit()
        {
            string excelpath = Application.streamingAssetsPath + "/" + MotionPlatformData.PlatformCode + platformExtension;
            NewExcelOperator excelopr = new NewExcelOperator();
            BlueTable _Table = excelopr.ExcelReader(excelpath, "ALLSHEET", "A", "B");
            // A missing ALLSHEET stops the whole load and leaves every registry empty, so all
            // Allow methods return false.
            if (_Table == null)
            {
                Debug.LogError("路径：" + excelpath + "，Sheet：ALLSHEET，该运动平台配置表格加载为空，请检查！");
                return;
            }

            for (int i = 0; i < _Table.RowCount; i++)
            {
                string keyItem = _Table[i][0].ToString();
                if (keyItem != "")
                {
                    AllSheetName.Add(keyItem);
                    // Column B marks sheets that carry an ID page; TRUE in any letter case adds
                    // the name to MainIDRow.
                    if (_Table[i][1].ToString().ToUpper() == "TRUE")
                    {
                        MainIDRow.Add(keyItem);
                    }
                }
            }

            #region 输入参数初始配置
            BlueTable MainTable = excelopr.ExcelReader(excelpath, "MAIN", "A", "E");
            if (MainTable == null)
            {
                Debug.LogError("路径：" + excelpath + "，Sheet：MAIN，该运动平台配置表格加载为空，请检查！");
                return;
            }
            // Each MAIN row fills the dictionaries in a fixed order and stops at its first bad
            // cell. A key can therefore be registered in the earlier dictionaries and missing from
            // the later ones.
            for (int i = 0; i < MainTable.RowCount; i++)
            {
                string keyItem = MainTable[i][0].ToString().Trim();
                if (keyItem != "")
                {
                    MainSheetCol.Add(keyItem);
                    int tmpIndex = -1;
                    try
                    {
                        // A non-integer index skips the rest of the row; the key is then in
                        // MainSheetCol and nowhere else.
                        tmpIndex = int.Parse(MainTable[i][1].ToString());
                    }
                    catch
                    {
                        Debug.LogWarning("路径：" + excelpath + "，Sheet：MAIN，位置：（" + (i + 2) + "，B），该空格内容转化为int出错，请检查！");
                        continue;
                    }
                    // Dictionary.Add throws on a key already present, so a key that appears twice
                    // in MAIN with valid indexes throws out of the static constructor.
                    MainColIndex.Add(keyItem, tmpIndex);
                    string tmpStr = MainTable[i][2].ToString().Trim();
                    if (tmpStr != "")
                    {
                        MainColItem.Add(keyItem, new Dictionary<string, string>());
                        // Column C is a '|'-separated list of function@allow pairs. For example,
                        // "F1@110|F2@101" registers F1 with 110 and F2 with 101. A pair whose
                        // allow part is not exactly three characters after trimming is logged and
                        // dropped, and the other pairs stay. The function name is not trimmed, so
                        // surrounding spaces become part of the key.
                        string[] functionEntries = tmpStr.Split('|');
                        for (int j = 0; j < functionEntries.Length; j++)
                        {
                            string[] functionPair = functionEntries[j].Split('@');
                            if (functionPair.Length == 2 && functionPair[1].Trim().Length == 3)
                            {
                                MainColItem[keyItem].Add(functionPair[0], functionPair[1].Trim());
                                // FunctionList keeps each function name once, in first-seen order;
                                // each name is later read as a sheet name.
                                if (FunctionList.IndexOf(functionPair[0]) == -1)
                                {
                                    FunctionList.Add(functionPair[0]);
                                }
                            }
                            else
                            {
                                Debug.LogWarning("路径：" + excelpath + "，Sheet：MAIN，位置：（" + (i + 2) + "，C），Content：" + functionEntries[j] + "，该内容格式不正确，请检查！");
                            }
                        }
                    }
                    else
                    {
                        Debug.LogWarning("路径：" + excelpath + "，Sheet：MAIN，位置：（" + (i + 2) + "，C），该空格内容为空，请检查！");
                        continue;
                    }
                    string tmpSynchronous = MainTable[i][3].ToString().Trim();
                    // Column D must be exactly three characters, one per state; otherwise the key
                    // gets no allow string and no synchronised flag.
                    if (tmpSynchronous.Length == 3)
                    {
                        MainItemAllow.Add(keyItem, tmpSynchronous);
                    }
                    else
                    {
                        Debug.LogWarning("路径：" + excelpath + "，Sheet：MAIN，位置：（" + (i + 2) + "，D），该空格长度应为3个字符，请检查！");
                        continue;
                    }
                    if (MainTable[i][4].ToString().Trim().ToUpper() == "TRUE")
                    {
                        MainIsSynchronized.Add(keyItem, true);
                    }
                    else
                    {
                        MainIsSynchronized.Add(keyItem, false);
                    }
                }
                else
                {
                    Debug.LogWarning("路径：" + excelpath + "，Sheet：MAIN，位置：（" + (i + 2) + "，A），该空格内容为空，请检查！");
                }
            }
            #endregion
            #region 功能列数据注册及配置
            for (int _typeIndex = 0; _typeIndex < FunctionList.Count; _typeIndex++)
            {
                // A function whose sheet cannot be loaded is logged and gets no registry entries,
                // so lookups for it return false.
                BlueTable _tmpTable = excelopr.ExcelReader(excelpath, FunctionList[_typeIndex], "A", "C");
                if (_tmpTable == null)
                {
                    Debug.LogError("路径：" + excelpath + "，Sheet：" + FunctionList[_typeIndex] + "，该运动平台配置表格加载为空，请检查！");
                    continue;
                }
                MotionFunctionClassDic.Add(FunctionList[_typeIndex], new Dictionary<string, string>());
                MotionFunctionAllowDic.Add(FunctionList[_typeIndex], new Dictionary<string, string>());
                for (int i = 0; i < _tmpTable.RowCount; i++)
                {
                    string keyItem = _tmpTable[i][0].ToString().Trim();
                    if (keyItem != "")
                    {
                        string _tmpFunction = _tmpTable[i][1].ToString().Trim();
                        if (_tmpFunction != "")
                        {
                            // The first data row names the parse function for the whole sheet, and
                            // its column C is not read. If that row has an empty A or B cell, the
                            // sheet gets no parse entry. All later rows are sub-functions.
                            if (i == 0)
                            {
                                FucntionParseDic.Add(FunctionList[_typeIndex], _tmpFunction);
                            }
                            else
                            {
                                string tmpSynchronous = _tmpTable[i][2].ToString().Trim();
                                if (tmpSynchronous.Length == 3)
                                {
                                    // Sub-function keys are stored upper-cased, so only upper-case
                                    // sub_function_symbol values can match later. A key repeated
                                    // within one sheet makes Add throw.
                                    MotionFunctionClassDic[FunctionList[_typeIndex]].Add(keyItem.ToUpper(), _tmpFunction);
                                    MotionFunctionAllowDic[FunctionList[_typeIndex]].Add(keyItem.ToUpper(), tmpSynchronous);
                                }
                                else
                                {
                                    Debug.LogWarning("路径：" + excelpath + "，Sheet：" + FunctionList[_typeIndex] + "，位置：（" + (i + 2) + "，C），该空格长度应为3个字符，请检查！");
                                    continue;
                                }
                            }

                        }
                        else
                        {
                            Debug.LogWarning("路径：" + excelpath + "，Sheet：" + FunctionList[_typeIndex] + "，位置：（" + (i + 2) + "，B），该空格内容为空，请检查！");
                            continue;
                        }

                    }
                    else
                    {
                        Debug.LogWarning("路径：" + excelpath + "，Sheet：" + FunctionList[_typeIndex] + "，位置：（" + (i + 2) + "，A），该空格内容为空，请检查！");
                        continue;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 主页关键词允许启用状态函数
        /// </summary>
        /// <param name="col_symbol"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static bool MainCollumnAllow(string col_symbol, int state)
        {
            //Excel名称注册
            if (MainItemAllow.ContainsKey(col_symbol))
            {
                // The state selects one character of the three-character string, and only '0'
                // denies. For "101", state 1 gives false while states 0 and 2 give true. A state
                // outside 0 to 2 throws IndexOutOfRangeException, and an unknown key gives false.
                if (MainItemAllow[col_symbol][state] == '0') return false;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 主页关键词，功能类编号允许启用状态
        /// </summary>
        /// <param name="col_symbol"></param>
        /// <param name="function_symbol"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static bool MainCollumnFunctionAllow(string col_symbol, string function_symbol, int state)
        {
            // function_symbol must match the name exactly as written before '@' in MAIN column C,
            // because it was stored untrimmed. Its allow string follows the same one-character
            // rule.
            if (MainColItem.ContainsKey(col_symbol) && MainColItem[col_symbol].ContainsKey(function_symbol))
            {
                if (MainColItem[col_symbol][function_symbol][state] == '0') return false;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 主页下，子功能类中关键词，不同功能下允许情况
        /// </summary>
        /// <param name="function_symbol">功能类关键词</param>
        /// <param name="sub_function_symbol">子功能类关键词</param>
        /// <param name="state">允许的状态序号</param>
        /// <returns></returns>
        public static bool MotionFunctionAllow(string function_symbol, string sub_function_symbol, int state)
        {
            // Both the function and the sub-function must be registered. sub_function_symbol is
            // compared against upper-cased sheet keys, and the same one-character rule decides the
            // result.
            if (MotionFunctionAllowDic.ContainsKey(function_symbol) && MotionFunctionAllowDic[function_symbol].ContainsKey(sub_function_symbol))
            {
                if (MotionFunctionAllowDic[function_symbol][sub_function_symbol][state] == '0') return false;
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
