// Stand-in for the HighlightingSystem asset's HighlightingEffect: the camera component that draws
// the highlights of every HighlightableObject. The stand-in draws nothing; it marks the camera.
using UnityEngine;

public class HighlightingEffect : MonoBehaviour
{
}
