/*
 * Shared reading of the TRIGGER sheet's rows for the trigger classes. GetTriggerType turns the
 * trigger type cell (column 2, upper-cased by the callers) into the step's trigger types: one
 * TriggerType per '&'-separated name, matched against the enum names in any letter case, so
 * "KEYDOWN&KEYDOWN" gives two KeyDown entries. An unknown name becomes TriggerType.None and clears
 * is_valid; a valid cell leaves it as it was.
 */
using System;

public class InterData
{
	/// <summary>
	/// 触发类型：多个类型以&连接
	/// </summary>
	public static TriggerType[] GetTriggerType(string trigger_string, ref bool is_valid)
	{
		string[] typeNames = trigger_string.Split('&');
		TriggerType[] triggerTypes = new TriggerType[typeNames.Length];
		for (int i = 0; i < typeNames.Length; i++)
		{
			triggerTypes[i] = TriggerType.None;
			foreach (TriggerType type in Enum.GetValues(typeof(TriggerType)))
			{
				if (type != TriggerType.None && type.ToString().ToUpper() == typeNames[i].Trim().ToUpper())
				{
					triggerTypes[i] = type;
					break;
				}
			}
			if (triggerTypes[i] == TriggerType.None)
			{
				is_valid = false;
			}
		}
		return triggerTypes;
	}
}
