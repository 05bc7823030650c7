// Stand-in for UnityEngine.SystemLanguage (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42
	}
}
