// Stand-in for UnityEngine.MonoBehaviour (the Unity engine can't be had here).
namespace UnityEngine
{
    public class MonoBehaviour
    {
    }
}
