// Test support: the start as the host makes it (the "Main" root with Main, its BlueProject set before
// Awake) and a project loaded the way Main does once EncryptionManager.Decrypt has passed: Main.Init.
using UnityEngine;

namespace Tests.Support
{
    public static class BlueprintStart
    {
        /// <summary>
        /// Creates the "Main" root with Main for these projects, as the host does. Main.Awake then runs
        /// LoadProject for each: the licence check refuses and nothing is loaded.
        /// </summary>
        public static Main CreateMain(params string[] projects)
        {
            GameObject go = new GameObject("Main");
            go.SetActive(false);
            Main main = go.AddComponent<Main>();
            main.BlueProject = projects;
            go.SetActive(true);
            return main;
        }

        /// <summary>
        /// The Main root for this project (LoadProject sets the project's globals and stops at the licence
        /// check), then Main.Init(project), the path Main takes once Decrypt has passed. No frame is run.
        /// </summary>
        public static Main Load(string project)
        {
            Main main = CreateMain(project);
            Init(main, project);
            return main;
        }

        /// <summary>One more project on the same Main: LoadProject (refused at the licence check), then Init.</summary>
        public static void Load(Main main, string project)
        {
            main.LoadProject(project);
            Init(main, project);
        }

        static void Init(Main main, string project)
        {
            // the licence refusal is expected here; what follows is the project's own log
            Engine.ClearLog();
            main.Init(project);
        }
    }
}
