/*
 * Keeps two static caches, one for titles and one for contents, each keyed by window id and then
 * by a bool where true holds English text and false Chinese. GetTitle and GetContent answer from
 * the cache and fall back to the other language when the asked one is absent. On a cache miss they
 * call Load, which parses the window's text file, fills both caches at once and answers the same
 * way. SetRootDir should run first, since every path is the root concatenated with the id and the
 * file name. WriteFile rewrites a window's file and drops its cache entries so the next read
 * reloads from disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// DisplayStringManager:动态展示文本文件管理器
/// </summary>
public class DisplayStringManager
{
    //静态声明
    //key：id值，value:Dictionary<bool,string>，bool:是否是中文，string:中文对应标题/内容的字符串
    private static Dictionary<string, Dictionary<bool, string>> _titleSet = new Dictionary<string, Dictionary<bool, string>>();
    /// <summary>
    /// Same shape as the title cache; an inner dictionary is created only when Load stores a value,
    /// so it never exists empty.
    /// </summary>
    private static Dictionary<string, Dictionary<bool, string>> _contentSet = new Dictionary<string, Dictionary<bool, string>>();
    /// <summary>
    /// Concatenated directly with the id, so it needs its own trailing separator; the empty default
    /// makes paths relative to the working directory.
    /// </summary>
    private static string _rootDir = string.Empty;
    /// <summary>
    /// The leading slash makes the id a folder: root "Data/" and id "W1" give "Data/W1/显示文本.txt".
    /// </summary>
    private static string _name = @"/显示文本.txt";
    //构造函数
    public DisplayStringManager()
    {

    }

    //设置目录
    public static void SetRootDir(string root_dir)
    {
        // Cached entries are not cleared, so ids already loaded keep the text read under the old
        // root.
        _rootDir = root_dir;
    }

    //获取标题标题
    public static string GetTitle(string id, bool is_english)
    {
        if (_titleSet.ContainsKey(id))
        {
            if (_titleSet[id].ContainsKey(is_english))
            {
                return _titleSet[id][is_english];
            }
            else
            {
                // An inner dictionary always holds at least one language, so when the asked one is
                // missing the other key must be present.
                return _titleSet[id][!is_english];
            }
        }
        else
        {
            // A miss reads the whole file and fills both caches, although only the title is
            // returned here.
            return Load(id, is_english, true);
        }
    }

    //获取内容标题
    public static string GetContent(string id, bool is_english)
    {
        if (_contentSet.ContainsKey(id))
        {
            if (_contentSet[id].ContainsKey(is_english))
            {
                return _contentSet[id][is_english];
            }
            else
            {
                // Same language fallback as GetTitle, relying on the inner dictionary never being
                // empty.
                return _contentSet[id][!is_english];
            }
        }
        else
        {
            return Load(id, is_english, false);
        }
    }

    //加载目录文件
    private static string Load(string id, bool is_english, bool is_title)
    {
        // Rebuilt the same way in WriteFile, so both methods address the same file for an id.
        string file_name = _rootDir + id + _name;
        if (File.Exists(file_name))
        {
            using (FileStream fs = new FileStream(file_name, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs))
                {
                    // Each marker line sets tag, and every following non-blank line goes to the
                    // section tag names until the next marker appears.
                    string line = sr.ReadLine();
                    string title_str = string.Empty;
                    string content_str = string.Empty;
                    string title_Eng = string.Empty;
                    string content_Eng = string.Empty;
                    string tag = string.Empty;
                    while (line != null)
                    {
                        //标题
                        if (line.Trim().StartsWith("#标题"))
                        {
                            tag = "#标题";
                        }
                        else if (line.Trim().StartsWith("#title", StringComparison.CurrentCultureIgnoreCase))
                        {
                            // The English markers match without regard to case, so the "#Title"
                            // and "#Content" that WriteFile emits are recognised; matching is by
                            // prefix on the trimmed line, so text after a marker on the same line
                            // is ignored.
                            tag = "#title";
                        }
                        //内容
                        else if (line.Trim().StartsWith("#内容"))
                        {
                            tag = "#内容";
                        }
                        else if (line.Trim().StartsWith("#content", StringComparison.CurrentCultureIgnoreCase))
                        {
                            tag = "#content";
                        }
                        //空行，直接略过
                        else if (line.Trim() == string.Empty)
                        {
                            //直接略过
                            line = sr.ReadLine();
                            // Blank lines are skipped before the section logic, so paragraph
                            // breaks are lost: content lines "a", "", "b" become "a\nb".
                            continue;
                        }
                        else
                        {
                            // Lines before the first marker have an empty tag and are dropped.
                            if (tag == "#标题")
                            {
                                // Each title line replaces the last, so only the final non-blank
                                // title line survives.
                                title_str = line;
                            }
                            else if (tag == "#title")
                            {
                                title_Eng = line;
                            }
                            else if (tag == "#内容")
                            {
                                if (content_str != string.Empty)
                                {
                                    // Content lines are joined with a single newline and no
                                    // leading newline before the first line.
                                    content_str = content_str + "\n" + line;
                                }
                                else
                                {
                                    content_str = line;
                                }

                            }
                            else if (tag == "#content")
                            {
                                if (content_Eng != string.Empty)
                                {
                                    content_Eng = content_Eng + "\n" + line;
                                }
                                else
                                {
                                    content_Eng = line;
                                }

                            }

                        }

                        line = sr.ReadLine();
                    }

                    sr.Close();
                    // Only non-empty strings are stored, so a language whose section was absent or
                    // blank gets no key and lookups fall back to the other language.
                    if (title_str != string.Empty)
                    {
                        // An existing entry is overwritten rather than added, since Add would
                        // throw on a duplicate key.
                        if (_titleSet.ContainsKey(id))
                        {
                            if (_titleSet[id].ContainsKey(false))
                            {
                                _titleSet[id][false] = title_str;
                            }
                            else
                            {
                                _titleSet[id].Add(false, title_str);
                            }

                        }
                        else
                        {
                            _titleSet.Add(id, new Dictionary<bool, string>());
                            _titleSet[id].Add(false, title_str);
                        }
                    }

                    if (title_Eng != string.Empty)
                    {
                        if (_titleSet.ContainsKey(id))
                        {
                            if (_titleSet[id].ContainsKey(true))
                            {
                                _titleSet[id][true] = title_Eng;
                            }
                            else
                            {
                                _titleSet[id].Add(true, title_Eng);
                            }

                        }
                        else
                        {
                            _titleSet.Add(id, new Dictionary<bool, string>());
                            _titleSet[id].Add(true, title_Eng);
                        }
                    }
                    if (content_str != string.Empty)
                    {
                        if (_contentSet.ContainsKey(id))
                        {
                            if (_contentSet[id].ContainsKey(false))
                            {
                                _contentSet[id][false] = content_str;
                            }
                            else
                            {
                                _contentSet[id].Add(false, content_str);
                            }
                        }
                        else
                        {
                            _contentSet.Add(id, new Dictionary<bool, string>());
                            _contentSet[id].Add(false, content_str);
                        }
                    }
                    if (content_Eng != string.Empty)
                    {
                        if (_contentSet.ContainsKey(id))
                        {
                            if (_contentSet[id].ContainsKey(true))
                            {
                                _contentSet[id][true] = content_Eng;
                            }
                            else
                            {
                                _contentSet[id].Add(true, content_Eng);
                            }
                        }
                        else
                        {
                            _contentSet.Add(id, new Dictionary<bool, string>());
                            _contentSet[id].Add(true, content_Eng);
                        }
                    }

                }

                fs.Close();
            }

            // After parsing, the answer comes from the caches just filled, with the same fallback
            // as GetTitle and GetContent.
            if (is_title)
            {
                if (_titleSet.ContainsKey(id))
                {
                    if (_titleSet[id].ContainsKey(is_english))
                    {
                        return _titleSet[id][is_english];
                    }
                    else
                    {
                        return _titleSet[id][!is_english];
                    }
                }
                else
                {
                    //如果标题还是为空，则进行默认提示
                    Debug.LogError("“" + id + "”窗口，标题加载为空，对应的文件为空，路径为：" + file_name);
                    // Nothing is cached for this id, so every later request reads the file again
                    // and logs again.
                    return string.Empty;
                }

            }
            else
            {
                if (_contentSet.ContainsKey(id))
                {
                    if (_contentSet[id].ContainsKey(is_english))
                    {
                        return _contentSet[id][is_english];
                    }
                    else
                    {
                        return _contentSet[id][!is_english];
                    }
                }
                else
                {
                    //如果内容还是为空，则进行默认提示
                    Debug.LogError("“" + id + "”窗口，内容加载为空，对应的文件为空，路径为：" + file_name);
                    return string.Empty;
                }
            }
        }
        else
        {
            // A missing file logs an error and returns empty without caching, so each request
            // retries the disk.
            Debug.LogError("“" + id + "”窗口，标题和内容都无法加载，对应的文件为空，路径为：" + file_name);
            return string.Empty;
        }
    }

    //写文件
    public static void WriteFile(string id, string title, string content, string Eng_Title, string Eng_Content)
    {
        string file_name = _rootDir + id + _name;
        // Creates the id's folder when absent so that WriteAllText does not fail on a missing
        // directory.
        if (!Directory.Exists(_rootDir + id + "/"))
        {
            Directory.CreateDirectory(_rootDir + id + "/");
        }
        // Sections are written as Chinese title, Chinese content, English title, English content,
        // each marker on its own line, which Load parses back; an empty argument leaves its
        // section without text, so that language is not cached on reload, and a multi-line title
        // comes back as its last line only.
        string file_content = "#标题";
        file_content = file_content + "\n" + title;
        file_content = file_content + "\n#内容";
        file_content = file_content + "\n" + content;
        file_content = file_content + "\n#Title";
        file_content = file_content + "\n" + Eng_Title;
        file_content = file_content + "\n#Content";
        file_content = file_content + "\n" + Eng_Content;
        //写文件
        File.WriteAllText(file_name, file_content);
        //覆盖字符串
        if (_titleSet.ContainsKey(id))
        {
            // Removing rather than updating forces the next GetTitle or GetContent to reload from
            // the new file.
            _titleSet.Remove(id);
        }
        if (_contentSet.ContainsKey(id))
        {
            _contentSet.Remove(id);
        }
    }
}
