/*
 * Edits Sheet1 of test.xls under the project's Resources folder through the ODBC Excel driver.
 * addColumn adds a text column with ALTER TABLE. deleteData deletes the rows whose ID column
 * matches a value. Start must run first to set the path and sheet. Each call opens its own
 * connection and closes it on both success and failure.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using System.Data.Odbc;

public class ExcelAddColumn : MonoBehaviour {

    private string file_path;
    private string sheetName;
    // Use this for initialization
    void Start()
    {
        // Built from Application.dataPath, so the file sits inside the project's data folder.
        this.file_path = Application.dataPath + "/Resources/test.xls";
        sheetName = "Sheet1";
    }
    private void addColumn(string column_name)
    {
        // ReadOnly=False is needed for the driver to accept ALTER and DELETE.
        string strCon = "Driver={Microsoft Excel Driver (*.xls)}; ReadOnly=False; DriverID=790; Dbq=" + this.file_path + ";";
        OdbcConnection myConn = new OdbcConnection(strCon);
        try
        {
            OdbcCommand comm = new OdbcCommand();
            comm.Connection = myConn;
            myConn.Open();
            // The sheet is addressed as [Sheet1$]; any closing bracket in the column name is
            // doubled, so "a]b" becomes [a]]b] and stays a single identifier.
            string updateStr = "ALTER TABLE [" + this.sheetName + "$" + "]" + " ADD [" + column_name.Replace("]", "]]") + "] string";
            Debug.Log("updateStr:" + updateStr);
            comm.CommandText = updateStr;
            comm.ExecuteNonQuery();
            myConn.Close();
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError("Excel更新错误，请检查相关信息---");
            myConn.Close();
        }
    }
    private void deleteData(string column_name)
    {
        string strCon = "Driver={Microsoft Excel Driver (*.xls)}; ReadOnly=False; DriverID=790; Dbq=" + this.file_path + ";";
        OdbcConnection myConn = new OdbcConnection(strCon);
        try
        {
            OdbcCommand comm = new OdbcCommand();
            comm.Connection = myConn;
            myConn.Open();

            // The ? placeholder is bound by position to the parameter added below.
            string updateStr = "delete from [" + this.sheetName + "$" + "]" + " where ID = ?";
            comm.CommandText = updateStr;
            // A null argument is sent as an empty string, not as a database null.
            comm.Parameters.AddWithValue("ID", column_name ?? string.Empty);
            comm.ExecuteNonQuery();
            myConn.Close();
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError("Excel更新错误，请检查相关信息---");
            myConn.Close();
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
