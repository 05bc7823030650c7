/*
 * Builds a multiple-choice question from the trigger row. Column 4 holds a row id into a sheet of
 * a workbook under the current task folder, and the question text and an answer string are passed
 * to TriggerSelectUI.StartSelection.
 */
using UnityEngine;
using Blueprint.Data;
using Motion.MotionPlatform;
/// <summary>
/// 设置出现选择题
/// </summary>
public class AskSelectionTrigger:TriggerInfo
{

    TriggerUnit tempUnit = new TriggerUnit();
    public override void InfoGet(string triggerKeyStr,BlueTableRow tmpDataRow)
    {
        int n = 1;
        tempUnit.ID = 0;
        string id = tmpDataRow[3 + n].ToString();
        int id_int = int.Parse(id);
        var tableReader = new NewExcelOperator();
        var selectQuestionTable = tableReader.ExcelReader(MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/题库.xls", "选择题");
        // The id is offset by 2 to give a table index, so id 5 reads table row 3. answerStr joins
        // columns 3–6 with commas and appends column 7 after a bar; int.Parse throws on a
        // non-numeric id.
        string question = selectQuestionTable[id_int - 2][2].ToString();

        string answerStr = selectQuestionTable[id_int - 2][3].ToString();
        answerStr = answerStr + "," + selectQuestionTable[id_int - 2][4].ToString();
        answerStr = answerStr + "," + selectQuestionTable[id_int - 2][5].ToString();
        answerStr = answerStr + "," + selectQuestionTable[id_int - 2][6].ToString();

        answerStr = answerStr + "|" + selectQuestionTable[id_int - 2][7].ToString();

        TriggerSelectUI.StartSelection(question, answerStr);
    }


    public override void SingleTrigger(Event current_event)
    {

        

    }
    public override void AfterMotionInvalid(bool triggerFinish)
    {

    }
}
