/*
 * When the object is selected in the editor, draws nodes as a green path, but only after
 * isInitialized is set and nodes is not empty.
 */
using UnityEngine;

namespace Sketch.Framework
{
	public class VisualUnit : MonoBehaviour
	{
		public Vector3[] nodes;
		public bool isInitialized = false;
		
		// Use this for initialization
		void Start()
		{
		}

		void OnDrawGizmosSelected()
		{
			if (isInitialized)
			{
				if (nodes.Length > 0)
				{
					Motion.MotionPlatform.Tools.VisualClass.DrawPath(nodes,Color.green);
				}
			}
		}
	}
}
