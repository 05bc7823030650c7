/*
 * Sends its event from Unity's OnApplicationQuit message as the application shuts down. It accepts
 * any parameter list without checking it and does no work on updates.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_APPLICATION_QUIT : BlueViewBehaviour
    {

        public Blue_APPLICATION_QUIT()
        {
            Record();
        }
        public override void OnUpdate()
        {
        }

        private void OnApplicationQuit()
        {
            SendEvent();
        }

        public override bool ParaParser(string[] para_array)
        {
            return true;
        }
    }
}
