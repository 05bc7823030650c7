/*
 * Fires the next event when Unity reports the cursor leaving this object's collider.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
	public class Blue_MouseExit : BlueViewBehaviour
	{
		public Blue_MouseExit()
		{
			Record ();
		}

		private void OnMouseExit()
		{
			SendEvent ();
		}
	}
}
