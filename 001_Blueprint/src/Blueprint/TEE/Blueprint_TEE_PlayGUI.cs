/*
 * Exposes the Start, Setter and OnGUI entry points the other windows use; every body is empty, so
 * calls draw and store nothing.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Blueprint.framework.impl;


namespace Blueprint.TEE
{

    public class Blueprint_TEE_PlayGUI
    {



        public Blueprint_TEE_PlayGUI()
        {

        }



        public void Start()
        {

        }




        public void Setter(Action<string> event_receiver)
        {

        }


        public void OnGUI()
        {
        }
    }




}
