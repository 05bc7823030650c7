/*
 * Passes each variable registration straight through to Blueprint_TEE_EditorManager, with one
 * method per kind: plain variables, state variables, action variables and blue variables. The name
 * and type are forwarded unchanged, and this class neither checks nor stores anything.
 */
using Blueprint.TEE;
using System;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// Template Editor Elements的调度类
    /// </summary>
    internal class Blueprint_TEE_Mediation
    {
        static Blueprint_TEE_Mediation()
        {
        }

        public static void AddVariable(string var_name, Type t)
        {
            Blueprint_TEE_EditorManager.AddVariable(var_name, t);
        }

        public static void AddStateVar(string var_name, Type t)
        {
            Blueprint_TEE_EditorManager.AddStateVar(var_name, t);
        }

        public static void AddActionVar(string var_name, Type t)
        {
            Blueprint_TEE_EditorManager.AddActionVar(var_name, t);
        }

        public static void AddBlueVar(string var_name, Type t)
        {
            Blueprint_TEE_EditorManager.AddBlueVar(var_name, t);
        }
    }
}
