/*
 * Converts between named sheets of string rows and a JSON layout in which a top-level object maps
 * each sheet name to an array of row objects. The readers parse that layout from a file or from a
 * string, keeping each row's values in property order and dropping the property names. The writer
 * rebuilds the whole file with one sheet replaced or, when overwriting, as the only sheet. The
 * delete method rebuilds the file without the named sheet. Every write deletes and recreates the
 * file, and the public wrappers return true whenever no exception escapes.
 */
using Blueprint.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Blueprint.extension.Tools
{
    public class JsonOperator
    {
        string filepath;

        /// <summary>
        /// JSON读取(选择工作簿)
        /// </summary>
        /// <param name="file_path"></param>
        /// <param name="sheet_name"></param>
        /// <returns></returns>
        public BlueTable Blue_JsonReader(string file_path, string sheet_name) {
            // Every sheet in the file is read and parsed, even though only one is returned.
            BlueTableSet tableSet = Blue_JsonReader(file_path);
            return tableSet[sheet_name];
        }

        /// <summary>
        /// JSON 读取(遍历工作簿）
        /// </summary>
        /// <param name="file_path"></param>
        /// <returns></returns>
        public BlueTableSet Blue_JsonReader(string file_path) {
            string jsonText = string.Empty;
            jsonText += File.ReadAllText(file_path);
            BlueTableSet blue_tableset = new BlueTableSet();
            JObject data = JObject.Parse(jsonText);
            foreach (JProperty content in data.Properties()) {
                BlueTable blue_table = new BlueTable(content.Name, file_path);
                // Each sheet value must be a JSON array and each element a JSON object; any other
                // shape makes these casts throw InvalidCastException.
                JArray arrayrows = (JArray)content.Value;
                for (int i = 0; i < arrayrows.Count; i++) {
                    BlueTableRow tablerow = new BlueTableRow(new string[0]);
                    JObject row = (JObject)arrayrows[i];
                    foreach (JProperty prop in row.Properties()) {
                        // Column names are discarded: for a row {"Name":"A","Age":"3"} the row
                        // receives "A" then "3", and non-string values are stored as their JSON
                        // text via ToString.
                        tablerow.Insert(prop.Value.ToString());
                    }
                    blue_table.AddRow(tablerow);
                }
                blue_tableset.AddTable(content.Name, blue_table);
            }
            return blue_tableset;
        }

        /// <summary>
        /// Json读取
        /// </summary>
        /// <param name="stingContent"></param>
        /// <returns></returns>
        public BlueTableSet Blue_JsonReader(string stingContent, bool isContent) {
            // Parses the same way as the file overload, but the text comes from the argument and
            // each table is built without a file path; isContent only selects this overload.
            string jsonText = stingContent;
            BlueTableSet blue_tableset = new BlueTableSet();
            JObject data = JObject.Parse(jsonText);
            foreach (JProperty content in data.Properties()) {
                BlueTable blue_table = new BlueTable(content.Name);
                JArray arrayrows = (JArray)content.Value;
                for (int i = 0; i < arrayrows.Count; i++) {
                    BlueTableRow tablerow = new BlueTableRow(new string[0]);
                    JObject row = (JObject)arrayrows[i];
                    foreach (JProperty prop in row.Properties()) {
                        tablerow.Insert(prop.Value.ToString());
                    }
                    blue_table.AddRow(tablerow);
                }
                blue_tableset.AddTable(content.Name, blue_table);
            }
            return blue_tableset;
        }

        /// <summary>
        /// Json工作簿写入
        /// </summary>
        /// <param name="file_path">与工作簿相关的相对文件路径</param>
        /// <param name="sheet_name">所选择的工作簿</param>
        /// <param name="column_name">属性名称</param>
        /// <param name="insert_content">属性对应的属性值</param>
        /// <param name="over_flag">true时覆盖原有的工作簿，false时直接添加工作簿</param>
        /// <returns>是否成功</returns>
        public bool JsonWriter(string file_path, string sheet_name, string[] column_name, string[,] insert_content, bool over_flag) {
            // Always returns true; failures surface as exceptions from Blue_JsonWriter.
            Blue_JsonWriter(file_path, sheet_name, column_name, insert_content, over_flag);
            return true;
        }

        /// <summary>
        /// json工作簿写入
        /// </summary>
        /// <param name="file_path">与工作簿相关的相对文件路径</param>
        /// <param name="sheet_name">所选择的工作簿</param>
        /// <param name="column_name">属性名称</param>
        /// <param name="insert_content">属性对应的属性值</param>
        /// <param name="over_flag">true时覆盖原有的工作簿，false时直接添加工作簿</param>
        /// <returns></returns>
        public bool Blue_JsonWriter(string file_path, string sheet_name, string[] column_name, string[,] insert_content, bool over_flag) {
            // When overwriting, the file is removed first so the existing-data branch below is
            // skipped, and the written file holds only this sheet.
            if (File.Exists(file_path) && over_flag)
                File.Delete(file_path);
            JObject data = new JObject();
            if (File.Exists(file_path)) {
                string jsonText = string.Empty;
                jsonText += File.ReadAllText(file_path);
                data = JObject.Parse(jsonText);
                // Dropping the old sheet lets the new one be added without a duplicate-name error;
                // the replacement ends up last in the object.
                data.Remove(sheet_name);
            }
            JArray rows = new JArray();
            // insert_content is indexed [column, row]: a string[2,3] yields three row objects with
            // two properties each, and column_name must have at least GetLength(0) entries or
            // indexing throws.
            for (int i = 0; i < insert_content.GetLength(1); i++) {
                JObject row = new JObject();
                for (int j = 0; j < insert_content.GetLength(0); j++) {
                    // Repeated names in column_name make JObject.Add throw, since one object
                    // cannot hold a property name twice.
                    JProperty prop = new JProperty(column_name[j], insert_content[j, i]);
                    row.Add(prop);
                }
                rows.Add(row);
            }
            data.Add(new JProperty(sheet_name, rows));
            if (File.Exists(file_path))
                File.Delete(file_path);
            using (FileStream fs = File.Create(file_path)) {
                // JObject.ToString emits indented JSON, which is what gets stored.
                byte[] jsonBytes = new UTF8Encoding(true).GetBytes(data.ToString());
                fs.Write(jsonBytes, 0, jsonBytes.Length);
            }
            return true;
        }

        /// <summary>
        /// json工作簿删除
        /// </summary>
        /// <param name="file_path">与工作簿相关的相对文件路径</param>
        /// <param name="sheet_name">所选择的工作簿</param>
        /// <returns></returns>
        public bool JsonDelete(string file_path, string sheet_name) {
            // Always returns true; failures surface as exceptions from Blue_JsonDelete.
            Blue_JsonDelete(file_path, sheet_name);
            return true;
        }

        /// <summary>
        /// json工作簿删除
        /// </summary>
        /// <param name="file_path">与工作簿相关的相对文件路径</param>
        /// <param name="sheet_name">所选择的工作簿</param>
        /// <returns></returns>
        public bool Blue_JsonDelete(string file_path, string sheet_name) {
            JObject data = new JObject();
            // Without an existing file, data stays empty, so the file is created holding just {}.
            if (File.Exists(file_path)) {
                string jsonText = string.Empty;
                jsonText += File.ReadAllText(file_path);
                data = JObject.Parse(jsonText);
                // Removing a sheet name that is not present leaves the other sheets unchanged.
                data.Remove(sheet_name);
            }
            if (File.Exists(file_path))
                File.Delete(file_path);
            using (FileStream fs = File.Create(file_path)) {
                byte[] jsonBytes = new UTF8Encoding(true).GetBytes(data.ToString());
                fs.Write(jsonBytes, 0, jsonBytes.Length);
            }
            return true;
        }
    }
}
