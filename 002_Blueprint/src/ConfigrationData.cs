/*
 * The content of _项目配置/EquipmentConfigration.json: configuration groups by name (for example
 * 程序启动界面), each a set of named values.
 */
using System.Collections.Generic;

public class ConfigrationData
{
	public Dictionary<string, Dictionary<string, object>> ConfigrationCenter = new Dictionary<string, Dictionary<string, object>>();
}
