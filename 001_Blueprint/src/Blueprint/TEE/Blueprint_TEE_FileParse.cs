/*
 * Reads a task's case index file into a two-column table of case name and folder name. The
 * constructor builds the task's TEE folder path, and CaseConfigRead resolves the index file and
 * every case folder against it. Only lines that name an existing folder holding BlueID.xls become
 * rows.
 */
using System.Collections.Generic;
using System.IO;
using Blueprint.Data;

namespace Blueprint.TEE
{
    public class Blueprint_TEE_FileParse
    {
        private string _root = "/TEE/";
        private string _caseConfigFile = "案例索引.txt";
        
        public Blueprint_TEE_FileParse(string task_name)
        {
            // Joins DATA_ROOT, FRAME_DOC_NAME, DATA_TABLE, "/", the task name and "/TEE/"; with
            // DATA_ROOT empty and task A, the path starts with "/Blueprint/" and ends with
            // "/A/TEE/".
            _root = Blueprint_TEE_Global.DATA_ROOT + Blueprint_TEE_Global.FRAME_DOC_NAME + Blueprint_TEE_Global.DATA_TABLE + "/" + task_name + _root;
        }
        
        public BlueTable CaseConfigRead()
        {
            var root_path = _root + _caseConfigFile;
            var result = new BlueTable("案例索引", root_path);
            result.AddColumnID(new[]{"案例名", "文件夹名"});
            Dictionary<string, bool> _folder_check = new Dictionary<string, bool>();
            // A missing index file yields the table with its two columns and no rows.
            if (File.Exists(root_path))
            {
                var text_trunk = BlueSystemIO.ReadAllLines(root_path);
                for(var i = 0;i < text_trunk.Length; i++)
				{
					// Blank lines are skipped. Other lines split on an ASCII or full-width comma
					// and must give exactly two fields, which are trimmed before use.
					if (text_trunk[i].Trim() != "")
					{
						var infos = text_trunk[i].Split(',', '，');
						if (infos.Length == 2)
						{
							infos[0] = infos[0].Trim();
							infos[1] = infos[1].Trim();
						}
						if (infos.Length != 2)
						{
							TEEDebug.LogError("路径：" + root_path + "，错误行内容：" + text_trunk[i] + "，格式错误，应为【案例名】,【文件夹名】的组合！");
						}
						else if (_folder_check.ContainsKey(infos[1]))
						{
							TEEDebug.LogError("路径：" + root_path + "，错误行内容：" + text_trunk[i] + "，案例文件夹重复，【文件夹名】: " + infos[1] + "已被使用！");
						}
						else if (Directory.Exists(_root + infos[1]) && File.Exists(_root + infos[1] + "/BlueID.xls"))
						{
							_folder_check.Add(infos[1], true);
							result.AddRow(new[] { infos[0], infos[1] });
						}
					}
				}
            }
            return result;
        }

        public void CaseConfigWrite(BlueTable table)
        {
	        for (int i = 0; i < table.RowCount; i++)
	        {
		        
	        }
        }
    }
}
