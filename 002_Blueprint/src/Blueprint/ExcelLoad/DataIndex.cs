/*
 * Holds the parsed index of which task workbooks and sheets to load, with one dictionary per table
 * kind. Each dictionary maps a workbook name, without its .xls extension, to the list of sheet
 * names to read from it. The loader fills it through the Add methods while reading the index file,
 * or through AddTemplete when no usable index exists, and then reads the four dictionaries
 * directly.
 */
using System.Collections.Generic;

namespace Blueprint.ExcelLoad
{
    public class DataIndex
    {
        public Dictionary<string, List<string>> TriggerTableDic = new Dictionary<string, List<string>>();

        public Dictionary<string, List<string>> StateTableDic = new Dictionary<string, List<string>>();

        public Dictionary<string, List<string>> FormulaTableDic = new Dictionary<string, List<string>>();

        public Dictionary<string, List<string>> RespondTableDic = new Dictionary<string, List<string>>();

        /// <summary>
        /// When the workbook is already known, the sheet is appended to its existing list, so
        /// entries from several index lines for the same workbook merge. Duplicate sheet names are
        /// kept, not filtered, and the other three Add methods follow the same rule.
        /// </summary>
        public void AddTriggerTable(string table, string trigger_id)
        {
            if (TriggerTableDic.ContainsKey(table))
            {
                TriggerTableDic[table].Add(trigger_id);
            }
            else
            {
                TriggerTableDic.Add(table, new List<string>() { trigger_id });
            }
        }

        public void AddStateTable(string table, string state_id)
        {
            if (StateTableDic.ContainsKey(table))
            {
                StateTableDic[table].Add(state_id);
            }
            else
            {
                StateTableDic.Add(table, new List<string>() { state_id });
            }
        }

        public void AddFormulaTable(string table, string expression_id)
        {
            if (FormulaTableDic.ContainsKey(table))
            {
                FormulaTableDic[table].Add(expression_id);
            }
            else
            {
                FormulaTableDic.Add(table, new List<string>() { expression_id });
            }
        }

        public void AddRespondTable(string table, string respond_id)
        {
            if (RespondTableDic.ContainsKey(table))
            {
                RespondTableDic[table].Add(respond_id);
            }
            else
            {
                RespondTableDic.Add(table, new List<string>() { respond_id });
            }
        }

        /// <summary>
        /// Clears all four dictionaries first, so any earlier entries are discarded. It then maps
        /// each kind to one workbook named after that kind, holding the single sheet MAIN.
        /// </summary>
        public void AddTemplete()
        {
            TriggerTableDic.Clear();
            StateTableDic.Clear();
            FormulaTableDic.Clear();
            RespondTableDic.Clear();
            TriggerTableDic.Add("触发表", new List<string>() { "MAIN" });
            StateTableDic.Add("状态表", new List<string>() { "MAIN" });
            FormulaTableDic.Add("公式表", new List<string>() { "MAIN" });
            RespondTableDic.Add("响应表", new List<string>() { "MAIN" });
        }
    }
}
