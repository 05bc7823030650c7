/*
 * Records where the task's controlled objects (ObjectName.xls) stand after a MAIN row, for the
 * table's <table>NewLocation.json in the task's C folder, so that playback can later jump to any
 * row with the objects in place (MotionManager.SetLocationCoroutine). isQuit writes the record to
 * the file at once.
 */
using Motion.MotionPlatform;

public class LocationManager
{
	/// <summary>
	/// 记录表格table_name第table_row行（表格行号）结束时的物体位置
	/// </summary>
	public static void LocationCreate(string table_name, int table_row, bool isQuit)
	{
		MotionPlatformData.objLocationManager.LocationWrite(MotionPlatformData.objNameList, MotionPlatformData.objTransformDic,
			table_name, table_row, table_row - 1, MotionPlatformData.dataRootPath, isQuit);
	}
}
