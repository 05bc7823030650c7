/*
 * Turns parameter text from visual-script nodes into usable values. Backslash escapes are
 * expanded, and strings are split into pieces on ASCII or full-width commas, with quotes or
 * brackets grouping text. Entries starting with $, % or * are swapped for variable values or
 * package-qualified names. Both splitters share one static StringBuilder and clear it on entry, so
 * text from one call never leaks into the next, but two calls must not run at the same time.
 * GetEscapeCharacter serves both the escape expander and the splitters, and its table is filled by
 * the static constructor before any of them can run.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using UnityEngine.SceneManagement;
namespace Blueprint.framework.impl {
    public class BlueStringFormat {
        /// <summary>
        /// Scratch buffer shared by StrSubsectionAction and StrSubsection; each method empties it
        /// first and flushes pieces from it into its result list.
        /// </summary>
        static private StringBuilder _strBuilder;
        /// <summary>
        /// Maps the letter that follows a backslash to the control character it stands for; letters
        /// not in the map are returned unchanged.
        /// </summary>
        static private Dictionary<char, char> _escapeCharacters;
        /// <summary>
        /// 转义字符方法
        /// </summary>
        static char GetEscapeCharacter(char para_char){               
            if(_escapeCharacters.ContainsKey(para_char)){
                return _escapeCharacters[para_char];
            }
            return para_char;
        }
        /// <summary>
        /// Runs once before any static member is used, so the escape table and the shared builder
        /// exist for every caller.
        /// </summary>
        static BlueStringFormat(){
            _strBuilder = new StringBuilder();
            //初始化转义字符集合
            _escapeCharacters = new Dictionary<char, char>();
            _escapeCharacters.Add('n', '\n');
            _escapeCharacters.Add('b', '\b');
            _escapeCharacters.Add('r', '\r');
            _escapeCharacters.Add('t', '\t');
            _escapeCharacters.Add('v', '\v');
            _escapeCharacters.Add('f', '\f');
            _escapeCharacters.Add('0', '\0');
        }

        /// <summary>
        /// 字符串转义
        /// </summary>
        static public string StrEscapeCharacterAction(string para_str){
            
            string _result = "";
            for (int i = 0; i < para_str.Length; i++) {
                // A backslash that is the last character has nothing to escape, so it falls to the
                // else branch and is kept; "a\tb" (backslash, t) becomes a, tab, b, while "ab\"
                // stays "ab\".
                if (para_str[i] == '\\' && i != para_str.Length -1) {
                    _result += GetEscapeCharacter(para_str[i + 1]);
                    // Skips the escaped letter so it is not appended a second time on the next
                    // pass.
                    i++;
                }else{
                    _result += para_str[i];
                }
            }
            return _result;
        }

        //具备中英文符号识别
        /// <summary>
        /// 根据中英文逗号，中英文引号分割字符串，具备转义字符功能
        /// </summary>
        static public List<string> StrSubsectionAction(string para_str) {
            
            // The builder is static, so leftovers from any earlier call are removed before
            // scanning.
            _strBuilder.Remove(0, _strBuilder.Length);
            List<string> _result = new List<string>();
            // True while inside a quoted piece; commas met then are kept as text instead of
            // splitting.
            bool hasBreak = false;
            bool hasQuotationMarks = false;//是否进入需要成对出现的引号

            for (int i = 0; i < para_str.Length; i++) {
                //转义字符
                if (para_str[i] == '\\') {
                    if (i < para_str.Length - 1) {
                        _strBuilder.Append(GetEscapeCharacter(para_str[i + 1]));
                        i++;
                    }else{
                        // A trailing backslash is kept as a literal and ends the scan.
                        _strBuilder.Append(para_str[i].ToString());
                        break;
                    }
                }//成对出现的引号
                else if(hasQuotationMarks == false && (para_str[i] == '\"' || para_str[i] == '“'))
                {
                    // An opening ASCII or left curly quote starts a quoted piece and is stored as
                    // a plain ASCII quote, so both quote styles give the same output; any text
                    // gathered before the quote stays in the same piece.
                    hasQuotationMarks = true;
                    hasBreak = true;
                    _strBuilder.Append("\"");
                }
                else if (hasQuotationMarks && (para_str[i] == '\"' || para_str[i] == '”') )
                {
                    // A closing quote ends the piece, which is added with both quotes kept; for
                    // example, 1, "a, b", 2 gives "1", "\"a,b\"" and "2".
                    _strBuilder.Append("\"");
                    hasBreak = false;
                    hasQuotationMarks = false;
                    if (_strBuilder.ToString() != "")
                    {
                        _result.Add(_strBuilder.ToString());
                    }
                    _strBuilder.Remove(0, _strBuilder.Length);
                }//分割符
                else if (para_str[i] == ',' || para_str[i] == '，'){
                    // Outside quotes a comma closes the current piece; empty pieces are dropped,
                    // so "a,,b" gives just "a" and "b".
                    if (!hasBreak){
                            if (_strBuilder.ToString() != ""){
                                _result.Add(_strBuilder.ToString());
                            }
                            _strBuilder.Remove(0, _strBuilder.Length);
                    }else{
                        _strBuilder.Append(para_str[i].ToString());
                    }
                }//除示例外，其它在则剔除
                else if (para_str[i] != ' '){
                    _strBuilder.Append(para_str[i].ToString());
                }
            }
            // Flushes the last piece, which has no comma after it.
            if (_strBuilder.ToString() != "") {
                _result.Add(_strBuilder.ToString());
            }
            return _result;
        }

        /// <summary>
        /// 根据中英文逗号，中英文小括号，引号分割字符串，具备转义字符功能
        /// </summary>
        static public List<string> StrSubsection(string para_str) {
            _strBuilder.Remove(0, _strBuilder.Length);
            List<string> _result = new List<string>();
            bool hasBreak = false;            
            // Becomes true once a non-space character has gone into the current piece, so only
            // leading spaces are dropped; " a b ,c" gives "a b " and "c".
            bool hasSpace = false;
            for (int i = 0; i < para_str.Length; i++) {
                //转义字符
                if (para_str[i] == '\\') {
                    if (i < para_str.Length - 1) {
                        _strBuilder.Append(GetEscapeCharacter(para_str[i + 1]));
                        i++;
                    }
                    else {
                        _strBuilder.Append(para_str[i].ToString());
                        break;
                    }
                }//断点
                else if (para_str[i] == '(' || para_str[i] == '（' || (para_str[i] == '"' && !hasBreak) || para_str[i] == '“') {
                    // An opening bracket (ASCII or full-width) or an opening quote character
                    // starts a group; the delimiter itself is not stored.
                    hasBreak = true;
                    hasSpace = false;
                }//断点
                else if (para_str[i] == ')' || para_str[i] == '）' || para_str[i] == '"' || para_str[i] == '”') {
                    // A closing bracket ends the group and adds its contents without delimiters;
                    // "(a, b),c" gives "a,b" and "c", because the space after the comma is
                    // dropped.
                    hasBreak = false;
                    if (_strBuilder.ToString() != "") {
                        _result.Add(_strBuilder.ToString());
                    }
                    _strBuilder.Remove(0, _strBuilder.Length);
                    hasSpace = false;
                }//分割符
                else if (para_str[i] == ',' || para_str[i] == '，') {
                    if (!hasBreak) {
                        if (_strBuilder.ToString() != "") {
                            _result.Add(_strBuilder.ToString());
                        }
                        _strBuilder.Remove(0, _strBuilder.Length);
                    }
                    else {
                        _strBuilder.Append(para_str[i].ToString());
                    }
                    // Resetting here makes spaces right after a comma count as leading spaces, so
                    // they are skipped.
                    hasSpace = false;
                }//除示例外，其它在则剔除
                else if (para_str[i] != ' ' || hasSpace) {
                    _strBuilder.Append(para_str[i].ToString());
                    hasSpace = true;
                }
            }
            if (_strBuilder.ToString() != "") {
                _result.Add(_strBuilder.ToString());
            }
            return _result;
        }

        /// <summary>
        /// 判断数值是否为变量，是则返回变量值，不是则返回自身
        /// </summary>
        static public string[] GetParaArray(string project_name,string[] para_array){
            for (int i= 0; i< para_array.Length; i++){
                // Trims entries in place, so the caller's array is modified as well as returned.
                para_array[i] = para_array[i].Trim();

                // "$name" is looked up as "name" in project_name; an unknown name keeps its "$"
                // text and logs a warning.
                if (para_array[i].StartsWith("$")){
                    if(FrameworkFormula.IsCreated(project_name, para_array[i].Substring(1))){                        
                        para_array[i] = FrameworkFormula.GetValueToString(project_name, para_array[i].Substring(1));
                    }else{
                        Debug.LogWarning("变量名：" + para_array[i] + "，该变量未被创建！");
                    }
                    
                }
            }
            return para_array;
        }
        /// <summary>
        /// Resolves a copy of the entries, leaving the caller's array untouched. "$name" reads a
        /// FrameworkFormula value and "%name" a BlueVarManager value; each tries "package:name"
        /// first when package_name is not empty, then the bare name. "*name" gets the package
        /// prefix when that package variable exists. Any other entry containing a comma is split
        /// and resolved part by part.
        /// </summary>
        static public string[] GetParaArrayAll(string project_name, string[] para_array,string package_name)
        {
            string[] _new_para_array = new string[para_array.Length];
            para_array.CopyTo(_new_para_array,0);
            for (int i = 0; i < _new_para_array.Length; i++)
            {
                if (_new_para_array[i].StartsWith("$"))
                {
                    bool isChange = false;
                    // With package "car", "$speed" first checks "car:speed"; the bare "speed" is
                    // tried only if that is missing.
                    if (package_name != "" && FrameworkFormula.IsCreated(project_name, package_name + ":" + _new_para_array[i].Substring(1))) {
                        _new_para_array[i] = FrameworkFormula.GetValueToString(project_name,package_name + ":" + _new_para_array[i].Substring(1));
                        isChange = true;                      
                    }
                    if (!isChange){
                        if (FrameworkFormula.IsCreated(project_name,  _new_para_array[i].Substring(1)))
                        {
                            _new_para_array[i] = FrameworkFormula.GetValueToString(project_name, _new_para_array[i].Substring(1));                            
                        }//说明输入的是一组数据
                        else if(_new_para_array[i].Contains(",")||_new_para_array[i].Contains("，")){
                            string[] para_array_copy = _new_para_array[i].Split(new char[]{',','，' });
                            para_array_copy = GetParaArrayAll(project_name, para_array_copy, package_name);
                            System.Text.StringBuilder s = new System.Text.StringBuilder();
                            // The last part gets no trailing comma, so three parts give "x,y,z".
                            for (int j = 0; j < para_array_copy.Length; j++){
                                if (j == para_array_copy.Length - 1){
                                    s.Append(para_array_copy[j]);
                                }else{
                                    s.Append(para_array_copy[j]);
                                    s.Append(",");
                                }                                                                
                            }
                            _new_para_array[i] = s.ToString();
                        }else{
                            Debug.LogWarning("变量名：" + _new_para_array[i] + "，该变量未被创建！");
                        }                        
                    }
                }else if (_new_para_array[i].StartsWith("%")){
                    bool isChange = false;
                    if (package_name != "" && BlueVarManager.IsCreated(package_name + ":" + _new_para_array[i].Substring(1))) {
                        // The stored variable's ToString output becomes the resolved text.
                        _new_para_array[i] = BlueVarManager.GetBlueVar(package_name + ":" + _new_para_array[i].Substring(1)).ToString();
                        isChange = true;
                    }
                    if(!isChange) {
                        if (BlueVarManager.IsCreated(_new_para_array[i].Substring(1))) {
                            _new_para_array[i] = BlueVarManager.GetBlueVar(_new_para_array[i].Substring(1)).ToString();
                        }//说明输入的是一组数据
                        else if (_new_para_array[i].Contains(",") || _new_para_array[i].Contains("，")) {
                            string[] para_array_copy = _new_para_array[i].Split(new char[] { ',', '，' });
                            para_array_copy = GetParaArrayAll(project_name, para_array_copy, package_name);
                            System.Text.StringBuilder s = new System.Text.StringBuilder();
                            for (int j = 0; j < para_array_copy.Length; j++) {
                                if (j == para_array_copy.Length - 1) {
                                    s.Append(para_array_copy[j]);
                                }
                                else {
                                    s.Append(para_array_copy[j]);
                                    s.Append(",");
                                }
                            }
                            _new_para_array[i] = s.ToString();
                        }
                        else {
                            Debug.LogWarning("变量名：" + _new_para_array[i] + "，该BlurVar变量未被创建！");
                        }
                    } 
                }//可能为节点名，转换节点名
                else if (_new_para_array[i].StartsWith("*") && !_new_para_array[i].Contains(",") && !_new_para_array[i].Contains("，")) {
                    // A comma-free "*name" is treated as a node name; it becomes "*package:name"
                    // only when BlueVarManager holds that qualified name, and otherwise stays as
                    // it is with no warning.
                    if (package_name != "" && BlueVarManager.IsCreated(package_name + ":" + _new_para_array[i].Substring(1))) {
                        _new_para_array[i] = "*" + package_name + ":" + _new_para_array[i].Substring(1);                        
                    }
                }//说明输入的是一组数据
                else if (_new_para_array[i].Contains(",") || _new_para_array[i].Contains("，"))
                {
                    // Plain lists such as "1,$x,3" are split so that variables inside the list are
                    // replaced too; "1,$x,3" with x equal to 5 gives "1,5,3".
                    string[] para_array_copy = _new_para_array[i].Split(new char[] {',','，' });
                    para_array_copy = GetParaArrayAll(project_name, para_array_copy, package_name);
                    System.Text.StringBuilder s = new System.Text.StringBuilder();
                    for (int j = 0; j < para_array_copy.Length; j++)
                    {
                        if (j == para_array_copy.Length - 1)
                        {
                            s.Append(para_array_copy[j]);
                        }
                        else {
                            s.Append(para_array_copy[j]);
                            s.Append(",");
                        }
                    }
                    _new_para_array[i] = s.ToString();
                }
            }
            return _new_para_array;
        }
    }
}
