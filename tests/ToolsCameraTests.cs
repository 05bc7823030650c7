// Camera job: CameraObserver over the sketch's camera rig as the host makes it (_Sketch: Main Camera, FocusCamera, Fakeman with its
// Scene_Camera, WallCollider) switches between free first person (FocusCamera, turned by CameraControl with the
// right mouse), scene walk-through (Fakeman walked by CharactorMove, walls solid) and the following camera of a
// case; the background colour goes to the cameras and is kept; CameraDepthOfField focuses where a variable says.
using Expression.impl;
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ToolsCameraTests
    {
        [Fact]
        public void Observer_SwitchesViews_AndTheirControlsMoveThem()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                global::Roots.Cameras();
                GameObject follow = GameObject.Find("_Sketch/Main Camera");
                follow.transform.position = new Vector3(0, 2, -6);
                GameObject focus = GameObject.Find("_Sketch/FocusCamera");
                GameObject fakeman = GameObject.Find("_Sketch/Fakeman");
                new GameObject("Wall", typeof(BoxCollider)).transform.SetParent(GameObject.Find("_Sketch/WallCollider").transform);

                CameraObserver.MainCamera_Follow = CameraObserver.FocusCamera = CameraObserver.SceneCamera = CameraObserver.SceneObj = CameraObserver.CameraTrans = null;
                CameraObserver.WallCollider = null;
                CameraObserver.isJustOpen = true;
                CameraObserver.startIsSpecial = false;
                CameraObserver.Init();
                Assert.False(focus.activeSelf);
                Assert.Equal(follow.transform.position, focus.transform.position);

                // free first person: FocusCamera renders, the right mouse turns it
                CameraObserver.CameraObserverSet(1);
                Assert.True(focus.activeSelf);
                Assert.False(follow.GetComponent<Camera>().enabled);
                Assert.Same(focus.GetComponent<Camera>(), CameraObserver.GetRayCamera());
                Input.SetMouseButton(1, true);
                Input.SetAxis("Mouse X", 1);
                Engine.Frames(10);
                Input.SetAxis("Mouse X", 0);
                Input.SetMouseButton(1, false);
                Assert.Equal(50, focus.transform.eulerAngles.y, 3);

                // scene walk-through: the walker and its camera, walls on; the Vertical axis walks it forward
                CameraObserver.ChangeObserver();
                Assert.True(fakeman.activeSelf);
                Assert.False(focus.activeSelf);
                Assert.True(GameObject.Find("_Sketch/WallCollider/Wall").GetComponent<Collider>().enabled);
                Input.SetAxis("Vertical", 1);
                Engine.Frames(60);
                Input.SetAxis("Vertical", 0);
                Assert.Equal(-8f, fakeman.transform.position.z, 3);   // 2 on from z -10, where the rig starts it

                // back to first person, then a case's following camera
                CameraObserver.ChangeObserver();
                Assert.True(focus.activeSelf);
                Assert.False(fakeman.activeSelf);
                Assert.False(GameObject.Find("_Sketch/WallCollider/Wall").GetComponent<Collider>().enabled);
                CameraObserver.CaseCameraSet(true);
                Assert.True(follow.GetComponent<Camera>().enabled);
                Assert.False(focus.activeSelf);

                CameraObserver.SetBGColor(Color.green);
                Assert.Equal(Color.green, follow.GetComponent<Camera>().backgroundColor);
                Assert.Equal(1f, PlayerPrefs.GetFloat("Color_G"));

                // depth of field follows its variable (as the formula sheet gives it: no fixed decimals)
                ExpressionManager.CreateVariable("Valve", "float", 3.5f);
                VariableManager._varDecimalPlaces["Valve"] = -1;
                follow.AddComponent<CameraDepthOfField>();
                Engine.Frames(1);
                Assert.Equal(3.5f, follow.GetComponent<DepthOfField34>().focalPoint);
                Assert.Empty(Engine.Errors());
            }
        }
    }
}
