/*
 * Fires the next event when Unity reports the cursor entering this object's collider.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
	public class Blue_MouseEnter : BlueViewBehaviour
	{
		public Blue_MouseEnter()
		{
			Record ();
		}

		private void OnMouseEnter()
		{
			SendEvent ();
		}
	}
}
