/*
 * Turns Unity engine callbacks on scene objects into framework events. Each Blue_* trigger's
 * ParaParser picks a target object: its own GameObject by default, a scene object found by name,
 * or the GameObject held in a BlueVar written as "*name". It then adds a new helper component to
 * that target and subscribes one private method to one of the helper's delegate fields. When Unity
 * later runs the matching callback on the helper, the helper invokes that delegate and the trigger
 * calls SendEvent, so nothing can fire until ParaParser has succeeded. Each trigger owns the
 * helper it added and destroys it in OnDestroy.
 */
namespace Blueprint.extension.Trigger
{
    using System;
    using System.Collections.Generic;
    using global::Blueprint.framework.api;
    using global::Blueprint.framework.impl;
    using global::System;
    using global::System.Reflection;
    using UnityEngine;

#if false // these nine classes stand again in their own files (Blue_COLLISION_*.cs, Blue_MOUSE_DOWN/DRAG/ENTER.cs), which are built
    /// <summary>
    /// Raises its event whenever something starts touching the target object in 3D physics. The
    /// target is chosen by ParaParser.
    /// </summary>
    public class Blue_COLLISION_ENTER : BlueViewBehaviour
    {
        /// <summary>
        /// The helper this trigger added to its target. It stays null until ParaParser reaches the
        /// subscription step, so OnDestroy checks it before destroying.
        /// </summary>
        private Blue_System_Conllision_Helper _collisionHelper;

        public Blue_COLLISION_ENTER()
        {
            base.Record();
        }
        /// <summary>
        /// Left empty because events arrive through the helper's delegate rather than by polling
        /// each update.
        /// </summary>
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// The Collision argument is ignored; only the fact that contact began is reported through
        /// SendEvent.
        /// </summary>
        private void CollisionEnter(UnityEngine.Collision collision)
        {
            base.SendEvent();
        }
        /// <summary>
        /// Destroying the helper removes it from the target, which may be a different object that
        /// outlives this trigger, so later collisions there stop being forwarded to this component.
        /// </summary>
        private void OnDestroy()
        {
            if (this._collisionHelper != null)
            {
                UnityEngine.Object.Destroy(this._collisionHelper);
            }
        }
        /// <summary>
        /// Accepts zero or one parameter and returns false, with a logged error, on any unusable
        /// input. With zero parameters the trigger watches its own GameObject. For example, "*door"
        /// reads the BlueVar named door, while "door" is passed to GameObjectTools.FindGameObject.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            // Rejects two or more parameters before anything is added to the scene, so a failed
            // parse leaves no helper behind.
            if ((para_array.Length != 0) && (para_array.Length != 1))
            {
                Debug.LogError("ON_COLLISION_ENTER|碰撞体进入 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }
            // Default target used when no parameter is given.
            GameObject gameObject = base.gameObject;
            if (para_array.Length > 0)
            {
                // A leading asterisk marks a variable reference. Substring(1) strips it, so
                // "*door" becomes the variable name "door".
                if (para_array[0].StartsWith("*"))
                {
                    // IsCreated is checked first so that a missing variable gets its own error
                    // message instead of failing inside the cast below.
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        // The cast throws InvalidCastException when the variable holds another
                        // BlueVar type. The bare catch turns that, or any other exception during
                        // the lookup, into a logged error and false.
                        try
                        {
                            gameObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("ON_COLLISION_ENTER|碰撞体进入 触发传入参数格式错误： " + para_array[0]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("ON_COLLISION_ENTER|碰撞体进入 触发传入参数格式错误： " + para_array[0]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    gameObject = GameObjectTools.FindGameObject(para_array[0]);
                }
                // This one check covers both a name that FindGameObject could not resolve and a
                // BlueGameObject variable whose Value is null.
                if (gameObject == null)
                {
                    Debug.LogError(("ON_COLLISION_ENTER|碰撞体进入 触发中，物体" + para_array[0]) + "在场景中不存在！");
                    return false;
                }
            }
            // AddComponent always adds a new component, so every successful parse gives this
            // trigger its own helper, even when the target already carries helpers from other
            // triggers.
            this._collisionHelper = Blue_System_Conllision_Helper.Add(gameObject);
            // The subscription uses +=, so it combines with any other delegates on the same field
            // rather than replacing them.
            this._collisionHelper.CollisionEnter += new Blue_System_Conllision_Helper.CollisionDelegate(this.CollisionEnter);
            return true;
        }
    }

    /// <summary>
    /// The 2D counterpart of Blue_COLLISION_ENTER. The subscription goes to CollisionEnter2D, which
    /// Unity drives only from 2D physics contacts, so a target that has only 3D colliders never
    /// fires this trigger.
    /// </summary>
    public class Blue_COLLISION_ENTER_2D : BlueViewBehaviour
    {
        /// <summary>
        /// Owned helper on the target; null until parsing succeeds.
        /// </summary>
        private Blue_System_Conllision_Helper _collisionHelper;

        public Blue_COLLISION_ENTER_2D()
        {
            base.Record();
        }
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// Only the Collision2D signature is needed to match CollisionDelegate2D; the contact data
        /// itself is not used.
        /// </summary>
        private void CollisionEnter(UnityEngine.Collision2D collision_2d)
        {
            base.SendEvent();
        }
        /// <summary>
        /// Removes the helper so the target stops forwarding 2D contacts once this trigger is gone.
        /// </summary>
        private void OnDestroy()
        {
            if(this._collisionHelper != null)
            {
                UnityEngine.Object.Destroy(this._collisionHelper);
            }
        }
        /// <summary>
        /// Uses the same target rules as the 3D enter trigger: no parameter means its own
        /// GameObject, "*name" means a BlueGameObject variable, and anything else is a scene object
        /// name.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if((para_array.Length != 0) && (para_array.Length != 1))
            {
                Debug.LogError("ON_COLLISION_ENTER_2D|2D碰撞体进入 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }
            // Without a parameter the trigger listens on the object it is attached to.
            GameObject gameObject = base.gameObject;
            if(para_array.Length > 0)
            {
                // The variable path; the asterisk is not part of the stored variable name.
                if(para_array[0].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // A variable of the wrong type, or any exception while reading it,
                            // lands in the catch and aborts the parse.
                            gameObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("ON_COLLISION_ENTER_2D|2D碰撞体进入 触发传入参数格式错误： " + para_array[0]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("ON_COLLISION_ENTER_2D|2D碰撞体进入 触发传入参数格式错误： " + para_array[0]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    gameObject = GameObjectTools.FindGameObject(para_array[0]);
                }
                // A null target is rejected here, whether it came from an unknown name or from a
                // variable with no GameObject assigned.
                if(gameObject == null)
                {
                    Debug.LogError(("ON_COLLISION_ENTER_2D|2D碰撞体进入 触发中，物体" + para_array[0]) + "在场景中不存在！");
                    return false;
                }
            }
            // A new helper is added on each successful parse. The helper's 2D callbacks only fire
            // if the target takes part in 2D physics.
            this._collisionHelper = Blue_System_Conllision_Helper.Add(gameObject);
            this._collisionHelper.CollisionEnter2D += new Blue_System_Conllision_Helper.CollisionDelegate2D(this.CollisionEnter);
            return true;
        }
    }

    /// <summary>
    /// Raises its event when a 3D contact on the target ends.
    /// </summary>
    public class Blue_COLLISION_EXIT : BlueViewBehaviour
    {
        /// <summary>
        /// Owned helper; destroyed together with this trigger.
        /// </summary>
        private Blue_System_Conllision_Helper _collisionHelper;

        public Blue_COLLISION_EXIT()
        {
            base.Record();
        }
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// Called through the helper's CollisionExit delegate. The collision details are discarded.
        /// </summary>
        private void CollisionExit(UnityEngine.Collision collision)
        {
            base.SendEvent();
        }
        /// <summary>
        /// After the helper is destroyed, exits on the target no longer reach this trigger.
        /// </summary>
        private void OnDestroy()
        {
            if(this._collisionHelper != null)
            {
                UnityEngine.Object.Destroy(this._collisionHelper);
            }
        }
        /// <summary>
        /// Accepts zero parameters (own GameObject) or one parameter (a scene name or "*variable").
        /// Every failure path logs an error and returns false before the helper is added.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if((para_array.Length != 0) && (para_array.Length != 1))
            {
                Debug.LogError("ON_COLLISION_EXIT|碰撞体退出 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }
            // The fallback target when the parameter list is empty.
            GameObject gameObject = base.gameObject;
            if(para_array.Length > 0)
            {
                // A variable reference must name an existing BlueVar whose runtime type can be
                // cast to BlueGameObject.
                if(para_array[0].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // A wrong variable type throws here and is reported by the catch
                            // below.
                            gameObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("ON_COLLISION_EXIT|碰撞体退出 触发传入参数格式错误： " + para_array[0]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("ON_COLLISION_EXIT|碰撞体退出 触发传入参数格式错误： " + para_array[0]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    gameObject = GameObjectTools.FindGameObject(para_array[0]);
                }
                // Guards against an unresolved name or an empty variable before AddComponent is
                // called on it.
                if(gameObject == null)
                {
                    Debug.LogError(("ON_COLLISION_EXIT|碰撞体退出 触发中，物体" + para_array[0]) + "在场景中不存在！");
                    return false;
                }
            }
            this._collisionHelper = Blue_System_Conllision_Helper.Add(gameObject);
            // An exit only fires after an earlier contact, so this trigger never fires unless the
            // target is actually touched first.
            this._collisionHelper.CollisionExit += new Blue_System_Conllision_Helper.CollisionDelegate(this.CollisionExit);
            return true;
        }
    }

    /// <summary>
    /// The 2D form of the exit trigger. It subscribes to CollisionExit2D, which Unity raises only
    /// when a 2D physics contact ends.
    /// </summary>
    public class Blue_COLLISION_EXIT_2D : BlueViewBehaviour
    {
        /// <summary>
        /// Helper added to the target; null if parsing failed early.
        /// </summary>
        private Blue_System_Conllision_Helper _collisionHelper;

        public Blue_COLLISION_EXIT_2D()
        {
            base.Record();
        }
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// The Collision2D parameter exists only to match the delegate signature.
        /// </summary>
        private void CollisionExit(UnityEngine.Collision2D collision_2d)
        {
            base.SendEvent();
        }
        /// <summary>
        /// Stops 2D exit forwarding by removing the owned helper.
        /// </summary>
        private void OnDestroy()
        {
            if(this._collisionHelper != null)
            {
                UnityEngine.Object.Destroy(this._collisionHelper);
            }
        }
        /// <summary>
        /// Takes zero or one parameter, resolved the same way as the other collision triggers.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if((para_array.Length != 0) && (para_array.Length != 1))
            {
                Debug.LogError("ON_COLLISION_EXIT_2D|2D碰撞体退出 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }
            GameObject gameObject = base.gameObject;
            if(para_array.Length > 0)
            {
                if(para_array[0].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // Reads the BlueGameObject behind the variable. Any exception,
                            // including a cast failure, is caught and reported.
                            gameObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("ON_COLLISION_EXIT_2D|2D碰撞体退出 触发传入参数格式错误： " + para_array[0]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("ON_COLLISION_EXIT_2D|2D碰撞体退出 触发传入参数格式错误： " + para_array[0]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    gameObject = GameObjectTools.FindGameObject(para_array[0]);
                }
                // Null here means the name was not found or the variable holds no object.
                if(gameObject == null)
                {
                    Debug.LogError(("ON_COLLISION_EXIT_2D|2D碰撞体退出 触发中，物体" + para_array[0]) + "在场景中不存在！");
                    return false;
                }
            }
            this._collisionHelper = Blue_System_Conllision_Helper.Add(gameObject);
            // Subscribes after the helper exists so that its first 2D exit callback already has a
            // receiver.
            this._collisionHelper.CollisionExit2D += new Blue_System_Conllision_Helper.CollisionDelegate2D(this.CollisionExit);
            return true;
        }
    }

    /// <summary>
    /// Raises its event repeatedly while a 3D contact on the target persists. Unity sends
    /// OnCollisionStay once per physics step for each touching collider, so handlers can run many
    /// times per second.
    /// </summary>
    public class Blue_COLLISION_STAY : BlueViewBehaviour
    {
        /// <summary>
        /// Owned helper; destroying the trigger also destroys it.
        /// </summary>
        private Blue_System_Conllision_Helper _collisionHelper;

        public Blue_COLLISION_STAY()
        {
            base.Record();
        }
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// Runs once per stay callback. With several colliders touching at once it runs once for
        /// each of them.
        /// </summary>
        private void CollisionStay(UnityEngine.Collision collision)
        {
            base.SendEvent();
        }
        /// <summary>
        /// Without this, the helper would keep receiving stay callbacks on the target after the
        /// trigger is gone.
        /// </summary>
        private void OnDestroy()
        {
            if(this._collisionHelper != null)
            {
                UnityEngine.Object.Destroy(this._collisionHelper);
            }
        }
        /// <summary>
        /// Resolves the target the same way as the enter and exit triggers, including the
        /// zero-parameter default.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if((para_array.Length != 0) && (para_array.Length != 1))
            {
                Debug.LogError("ON_COLLISION_STAY|碰撞体停留 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }
            // The own GameObject is used unless a parameter overrides it.
            GameObject gameObject = base.gameObject;
            if(para_array.Length > 0)
            {
                // A "*name" parameter reads the GameObject from a BlueVar instead of searching the
                // scene.
                if(para_array[0].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // If the variable is not a BlueGameObject, the cast throws and the
                            // catch reports a type error.
                            gameObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("ON_COLLISION_STAY|碰撞体停留 触发传入参数格式错误： " + para_array[0]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("ON_COLLISION_STAY|碰撞体停留 触发传入参数格式错误： " + para_array[0]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    gameObject = GameObjectTools.FindGameObject(para_array[0]);
                }
                // Rejects a missing target, which would otherwise make AddComponent fail.
                if(gameObject == null)
                {
                    Debug.LogError(("ON_COLLISION_STAY|碰撞体停留 触发中，物体" + para_array[0]) + "在场景中不存在！");
                    return false;
                }
            }
            this._collisionHelper = Blue_System_Conllision_Helper.Add(gameObject);
            // Hooks only the 3D stay delegate; 2D contacts on the same object are ignored here.
            this._collisionHelper.CollisionStay += new Blue_System_Conllision_Helper.CollisionDelegate(this.CollisionStay);
            return true;
        }
    }

    /// <summary>
    /// The 2D stay trigger. It fires once per 2D physics step for every 2D collider still in
    /// contact with the target.
    /// </summary>
    public class Blue_COLLISION_STAY_2D : BlueViewBehaviour
    {
        /// <summary>
        /// Owned helper instance on the target.
        /// </summary>
        private Blue_System_Conllision_Helper _collisionHelper;

        public Blue_COLLISION_STAY_2D()
        {
            base.Record();
        }
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// Invoked through CollisionStay2D; the contact information is not examined.
        /// </summary>
        private void CollisionStay(UnityEngine.Collision2D collision_2d)
        {
            base.SendEvent();
        }
        /// <summary>
        /// Removes the helper so the repeated stay calls end with the trigger.
        /// </summary>
        private void OnDestroy()
        {
            if(this._collisionHelper != null)
            {
                UnityEngine.Object.Destroy(this._collisionHelper);
            }
        }
        /// <summary>
        /// The same parameter contract as the other collision triggers: zero or one entry, with "*"
        /// marking a variable.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if((para_array.Length != 0) && (para_array.Length != 1))
            {
                Debug.LogError("ON_COLLISION_STAY_2D|2D碰撞体停留 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }
            GameObject gameObject = base.gameObject;
            if(para_array.Length > 0)
            {
                if(para_array[0].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // A variable holding another BlueVar type fails the cast and is
                            // reported rather than thrown.
                            gameObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("ON_COLLISION_STAY_2D|2D碰撞体停留 触发传入参数格式错误： " + para_array[0]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("ON_COLLISION_STAY_2D|2D碰撞体停留 触发传入参数格式错误： " + para_array[0]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    gameObject = GameObjectTools.FindGameObject(para_array[0]);
                }
                // Also rejects a BlueGameObject variable whose Value has not been set.
                if(gameObject == null)
                {
                    Debug.LogError(("ON_COLLISION_STAY_2D|2D碰撞体停留 触发中，物体" + para_array[0]) + "在场景中不存在！");
                    return false;
                }
            }
            this._collisionHelper = Blue_System_Conllision_Helper.Add(gameObject);
            // Each parse adds and subscribes a fresh helper.
            this._collisionHelper.CollisionStay2D += new Blue_System_Conllision_Helper.CollisionDelegate2D(this.CollisionStay);
            return true;
        }
    }

    /// <summary>
    /// Raises its event when a mouse button is pressed over the target. Unity sends OnMouseDown
    /// only to objects that have a Collider under the pointer, so a target without one never fires.
    /// </summary>
    public class Blue_MOUSE_DOWN : BlueViewBehaviour
    {
        /// <summary>
        /// The mouse helper added to the target; null until parsing succeeds.
        /// </summary>
        private Blue_System_Mouse_Helper _mouseHelper;

        public Blue_MOUSE_DOWN()
        {
            base.Record();
        }
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// Called through the helper's Down delegate, which takes no arguments.
        /// </summary>
        private void MouseDown()
        {
            base.SendEvent();
        }
        /// <summary>
        /// Removing the helper stops mouse forwarding from the target.
        /// </summary>
        private void OnDestroy()
        {
            if(this._mouseHelper != null)
            {
                UnityEngine.Object.Destroy(this._mouseHelper);
            }
        }
        /// <summary>
        /// Accepts zero or one parameter. The chosen target needs a Collider for mouse callbacks,
        /// although that is not checked here.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if((para_array.Length != 0) && (para_array.Length != 1))
            {
                Debug.LogError("ON_MOUSE_DOWN|碰撞体鼠标按下 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }
            // Without a parameter the trigger reacts to clicks on its own GameObject.
            GameObject gameObject = base.gameObject;
            if(para_array.Length > 0)
            {
                // The variable form, where "*name" looks up a stored BlueGameObject.
                if(para_array[0].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // A type mismatch or any failure while reading the variable is caught
                            // and turned into false.
                            gameObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("ON_MOUSE_DOWN|碰撞体鼠标按下 触发传入参数格式错误： " + para_array[0]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("ON_MOUSE_DOWN|碰撞体鼠标按下 触发传入参数格式错误： " + para_array[0]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    gameObject = GameObjectTools.FindGameObject(para_array[0]);
                }
                // A null target is reported before a helper is attached.
                if(gameObject == null)
                {
                    Debug.LogError(("ON_MOUSE_DOWN|碰撞体鼠标按下 触发中，物体" + para_array[0]) + "在场景中不存在！");
                    return false;
                }
            }
            // Adds a Blue_System_Mouse_Helper, which forwards Unity's OnMouse callbacks through
            // its delegate fields.
            this._mouseHelper = Blue_System_Mouse_Helper.Add(gameObject);
            this._mouseHelper.Down += new Blue_System_Mouse_Helper.MouseEvent(this.MouseDown);
            return true;
        }
    }

    /// <summary>
    /// Raises its event on every frame while the mouse button is held after a press that started on
    /// the target's collider, so one drag produces many events.
    /// </summary>
    public class Blue_MOUSE_DRAG : BlueViewBehaviour
    {
        /// <summary>
        /// Owned mouse helper.
        /// </summary>
        private Blue_System_Mouse_Helper _mouseHelper;

        public Blue_MOUSE_DRAG()
        {
            base.Record();
        }
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// Called once per frame during a drag, which lets handlers track continuous movement.
        /// </summary>
        private void MouseDrag()
        {
            base.SendEvent();
        }
        /// <summary>
        /// Removes the helper so the drag callbacks stop with the trigger.
        /// </summary>
        private void OnDestroy()
        {
            if(this._mouseHelper != null)
            {
                UnityEngine.Object.Destroy(this._mouseHelper);
            }
        }
        /// <summary>
        /// Same target resolution as the other mouse triggers; zero or one parameter.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if((para_array.Length != 0) && (para_array.Length != 1))
            {
                Debug.LogError("ON_MOUSE_DRAG|碰撞体鼠标拖拽 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }
            GameObject gameObject = base.gameObject;
            if(para_array.Length > 0)
            {
                if(para_array[0].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // Reads the variable's GameObject. A wrong type throws and is reported
                            // below.
                            gameObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("ON_MOUSE_DRAG|碰撞体鼠标拖拽 触发传入参数格式错误： " + para_array[0]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("ON_MOUSE_DRAG|碰撞体鼠标拖拽 触发传入参数格式错误： " + para_array[0]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    gameObject = GameObjectTools.FindGameObject(para_array[0]);
                }
                // Rejects an unresolved name or an empty variable.
                if(gameObject == null)
                {
                    Debug.LogError(("ON_MOUSE_DRAG|碰撞体鼠标拖拽 触发中，物体" + para_array[0]) + "在场景中不存在！");
                    return false;
                }
            }
            this._mouseHelper = Blue_System_Mouse_Helper.Add(gameObject);
            // Hooks only Drag; press and release are handled by separate triggers.
            this._mouseHelper.Drag += new Blue_System_Mouse_Helper.MouseEvent(this.MouseDrag);
            return true;
        }
    }

    /// <summary>
    /// Raises its event once when the pointer first moves over the target's collider.
    /// </summary>
    public class Blue_MOUSE_ENTER : BlueViewBehaviour
    {
        /// <summary>
        /// Owned mouse helper on the target.
        /// </summary>
        private Blue_System_Mouse_Helper _mouseHelper;

        public Blue_MOUSE_ENTER()
        {
            base.Record();
        }
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// Fires once per entry. It fires again only after the pointer has left and come back.
        /// </summary>
        private void MouseEnter()
        {
            base.SendEvent();
        }
        /// <summary>
        /// Destroys the helper so hover entries stop being forwarded.
        /// </summary>
        private void OnDestroy()
        {
            if(this._mouseHelper != null)
            {
                UnityEngine.Object.Destroy(this._mouseHelper);
            }
        }
        /// <summary>
        /// Zero parameters means its own GameObject; otherwise a name or "*variable" picks the
        /// target.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if((para_array.Length != 0) && (para_array.Length != 1))
            {
                Debug.LogError("ON_MOUSE_ENTER|碰撞体鼠标移入 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }
            GameObject gameObject = base.gameObject;
            if(para_array.Length > 0)
            {
                if(para_array[0].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // Cast failures and other read errors are caught and reported with the
                            // offending parameter.
                            gameObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("ON_MOUSE_ENTER|碰撞体鼠标移入 触发传入参数格式错误： " + para_array[0]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("ON_MOUSE_ENTER|碰撞体鼠标移入 触发传入参数格式错误： " + para_array[0]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    gameObject = GameObjectTools.FindGameObject(para_array[0]);
                }
                // Guards AddComponent against a null target.
                if(gameObject == null)
                {
                    Debug.LogError(("ON_MOUSE_ENTER|碰撞体鼠标移入 触发中，物体" + para_array[0]) + "在场景中不存在！");
                    return false;
                }
            }
            this._mouseHelper = Blue_System_Mouse_Helper.Add(gameObject);
            // Subscribes to Enter only; Exit and Over stay free for other triggers.
            this._mouseHelper.Enter += new Blue_System_Mouse_Helper.MouseEvent(this.MouseEnter);
            return true;
        }
    }
#endif

    /// <summary>
    /// Raises its event once when the pointer leaves the target's collider.
    /// </summary>
    public class Blue_MOUSE_EXIT : BlueViewBehaviour
    {
        /// <summary>
        /// Owned mouse helper.
        /// </summary>
        private Blue_System_Mouse_Helper _mouseHelper;

        public Blue_MOUSE_EXIT()
        {
            base.Record();
        }
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// Paired in time with an earlier enter on the same collider.
        /// </summary>
        private void MouseExit()
        {
            base.SendEvent();
        }
        /// <summary>
        /// Removing the helper ends exit forwarding for this trigger.
        /// </summary>
        private void OnDestroy()
        {
            if(this._mouseHelper != null)
            {
                UnityEngine.Object.Destroy(this._mouseHelper);
            }
        }
        /// <summary>
        /// Validates the parameter count and target with the same rules as the other mouse
        /// triggers.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if((para_array.Length != 0) && (para_array.Length != 1))
            {
                Debug.LogError("ON_MOUSE_EXIT|碰撞体鼠标移出 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }
            GameObject watchedObject = base.gameObject;
            if(para_array.Length > 0)
            {
                if(para_array[0].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // A wrong variable type is caught and logged instead of propagating.
                            watchedObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("ON_MOUSE_EXIT|碰撞体鼠标移出 触发传入参数格式错误： " + para_array[0]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("ON_MOUSE_EXIT|碰撞体鼠标移出 触发传入参数格式错误： " + para_array[0]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    watchedObject = GameObjectTools.FindGameObject(para_array[0]);
                }
                // Fails the parse when no target object could be resolved.
                if(watchedObject == null)
                {
                    Debug.LogError(("ON_MOUSE_EXIT|碰撞体鼠标移出 触发中，物体" + para_array[0]) + "在场景中不存在！");
                    return false;
                }
            }
            this._mouseHelper = Blue_System_Mouse_Helper.Add(watchedObject);
            // Hooks only the Exit delegate of the new helper.
            this._mouseHelper.Exit += new Blue_System_Mouse_Helper.MouseEvent(this.MouseExit);
            return true;
        }
    }

    /// <summary>
    /// Raises its event on every frame while the pointer stays over the target's collider, not just
    /// once.
    /// </summary>
    public class Blue_MOUSE_OVER : BlueViewBehaviour
    {
        /// <summary>
        /// Owned mouse helper.
        /// </summary>
        private Blue_System_Mouse_Helper _mouseHelper;

        public Blue_MOUSE_OVER()
        {
            base.Record();
        }
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// Runs once per frame during a hover, so handlers should expect many calls.
        /// </summary>
        private void MouseOver()
        {
            base.SendEvent();
        }
        /// <summary>
        /// Stops the per-frame hover callbacks by destroying the helper.
        /// </summary>
        private void OnDestroy()
        {
            if(this._mouseHelper != null)
            {
                UnityEngine.Object.Destroy(this._mouseHelper);
            }
        }
        /// <summary>
        /// Takes zero or one parameter that selects the hovered object.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if((para_array.Length != 0) && (para_array.Length != 1))
            {
                Debug.LogError("ON_MOUSE_OVER|碰撞体鼠标经过 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }
            GameObject watchedObject = base.gameObject;
            if(para_array.Length > 0)
            {
                if(para_array[0].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // Exceptions while reading or casting the variable become a logged
                            // error and false.
                            watchedObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("ON_MOUSE_OVER|碰撞体鼠标经过 触发传入参数格式错误： " + para_array[0]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("ON_MOUSE_OVER|碰撞体鼠标经过 触发传入参数格式错误： " + para_array[0]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    watchedObject = GameObjectTools.FindGameObject(para_array[0]);
                }
                // Rejects a null target before adding the helper.
                if(watchedObject == null)
                {
                    Debug.LogError(("ON_MOUSE_OVER|碰撞体鼠标经过 触发中，物体" + para_array[0]) + "在场景中不存在！");
                    return false;
                }
            }
            this._mouseHelper = Blue_System_Mouse_Helper.Add(watchedObject);
            // Subscribes to Over, which Unity calls each frame during a hover.
            this._mouseHelper.Over += new Blue_System_Mouse_Helper.MouseEvent(this.MouseOver);
            return true;
        }
    }

    /// <summary>
    /// Raises its event when the mouse button is released after a press on the target's collider.
    /// Unity sends OnMouseUp to that object even if the pointer has moved off it.
    /// </summary>
    public class Blue_MOUSE_UP : BlueViewBehaviour
    {
        /// <summary>
        /// Owned mouse helper.
        /// </summary>
        private Blue_System_Mouse_Helper _mouseHelper;

        public Blue_MOUSE_UP()
        {
            base.Record();
        }
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// Invoked once per release that follows a press on the collider.
        /// </summary>
        private void MouseUp()
        {
            base.SendEvent();
        }
        /// <summary>
        /// Removes the helper so releases are no longer forwarded.
        /// </summary>
        private void OnDestroy()
        {
            if(this._mouseHelper != null)
            {
                UnityEngine.Object.Destroy(this._mouseHelper);
            }
        }
        /// <summary>
        /// Uses the same zero-or-one parameter contract as the other mouse triggers.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if((para_array.Length != 0) && (para_array.Length != 1))
            {
                Debug.LogError("ON_MOUSE_UP|碰撞体鼠标抬起 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }
            GameObject watchedObject = base.gameObject;
            if(para_array.Length > 0)
            {
                if(para_array[0].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // A variable that is not a BlueGameObject fails here and is reported.
                            watchedObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("ON_MOUSE_UP|碰撞体鼠标抬起 触发传入参数格式错误： " + para_array[0]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("ON_MOUSE_UP|碰撞体鼠标抬起 触发传入参数格式错误： " + para_array[0]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    watchedObject = GameObjectTools.FindGameObject(para_array[0]);
                }
                // A missing target stops the parse before any component is added.
                if(watchedObject == null)
                {
                    Debug.LogError(("ON_MOUSE_UP|碰撞体鼠标抬起 触发中，物体" + para_array[0]) + "在场景中不存在！");
                    return false;
                }
            }
            this._mouseHelper = Blue_System_Mouse_Helper.Add(watchedObject);
            // Hooks the Up delegate of the freshly added helper.
            this._mouseHelper.Up += new Blue_System_Mouse_Helper.MouseEvent(this.MouseUp);
            return true;
        }
    }

    /// <summary>
    /// Raises its event when the event helper on the target is disabled. Unity calls OnDisable when
    /// the target GameObject is deactivated, when the helper component is disabled, and before the
    /// helper is destroyed.
    /// </summary>
    public class Blue_ON_DISABLE : BlueViewBehaviour
    {
        /// <summary>
        /// Owned event helper on the target; null until parsing succeeds.
        /// </summary>
        private Blue_System_Event_Helper _eventHelper;

        public Blue_ON_DISABLE()
        {
        }
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// Called through the helper's Disable delegate, which carries no arguments.
        /// </summary>
        private void Disable()
        {
            base.SendEvent();
        }
        /// <summary>
        /// Destroys the helper added to the target when this trigger goes away.
        /// </summary>
        private void OnDestroy()
        {
            if(this._eventHelper != null)
            {
                UnityEngine.Object.Destroy(this._eventHelper);
            }
        }
        /// <summary>
        /// Accepts zero or one parameter that names the object whose deactivation is watched.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if((para_array.Length != 0) && (para_array.Length != 1))
            {
                Debug.LogError("ON_DISABLE|当脚本失效 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }
            // Defaults to the trigger's own GameObject.
            GameObject watchedObject = base.gameObject;
            if(para_array.Length > 0)
            {
                if(para_array[0].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // Reads the watched object from a BlueGameObject variable. A wrong
                            // type is caught below.
                            watchedObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("ON_DISABLE|当脚本失效 触发传入参数格式错误： " + para_array[0]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("ON_DISABLE|当脚本失效 触发传入参数格式错误： " + para_array[0]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    watchedObject = GameObjectTools.FindGameObject(para_array[0]);
                }
                // Rejects a null target.
                if(watchedObject == null)
                {
                    Debug.LogError(("ON_DISABLE|当脚本失效 触发中，物体" + para_array[0]) + "在场景中不存在！");
                    return false;
                }
            }
            // Adds a Blue_System_Event_Helper, which forwards Unity's enable, disable and
            // visibility callbacks through delegate fields.
            this._eventHelper = Blue_System_Event_Helper.Add(watchedObject);
            this._eventHelper.Disable += new Blue_System_Event_Helper.SystemEvent(this.Disable);
            return true;
        }
    }

    /// <summary>
    /// Raises its event when the helper on the target becomes enabled, for example when the target
    /// GameObject is reactivated.
    /// </summary>
    public class Blue_ON_ENABLE : BlueViewBehaviour
    {
        /// <summary>
        /// Owned event helper.
        /// </summary>
        private Blue_System_Event_Helper _eventHelper;

        public Blue_ON_ENABLE()
        {
        }
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// Runs each time the helper's OnEnable reaches the Enable delegate.
        /// </summary>
        private void Enable()
        {
            base.SendEvent();
        }
        /// <summary>
        /// Removes the helper so later activations are no longer reported.
        /// </summary>
        private void OnDestroy()
        {
            if(this._eventHelper != null)
            {
                UnityEngine.Object.Destroy(this._eventHelper);
            }
        }
        /// <summary>
        /// Resolves the watched object with the same zero-or-one parameter rules as the other
        /// triggers.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if((para_array.Length != 0) && (para_array.Length != 1))
            {
                Debug.LogError("ON_ENABLE|当脚本激活 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }
            GameObject watchedObject = base.gameObject;
            if(para_array.Length > 0)
            {
                if(para_array[0].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // Cast and read failures on the variable are caught and reported.
                            watchedObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("ON_ENABLE|当脚本激活 触发传入参数格式错误： " + para_array[0]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("ON_ENABLE|当脚本激活 触发传入参数格式错误： " + para_array[0]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    watchedObject = GameObjectTools.FindGameObject(para_array[0]);
                }
                // Rejects an unresolved target.
                if(watchedObject == null)
                {
                    Debug.LogError(("ON_ENABLE|当脚本激活 触发中，物体" + para_array[0]) + "在场景中不存在！");
                    return false;
                }
            }
            // Unity runs OnEnable inside AddComponent when the target is active. At that moment
            // Enable is still null, so only activations after this subscription reach the trigger.
            this._eventHelper = Blue_System_Event_Helper.Add(watchedObject);
            this._eventHelper.Enable += new Blue_System_Event_Helper.SystemEvent(this.Enable);
            return true;
        }
    }

    /// <summary>
    /// Forwards Unity's 3D and 2D collision, trigger and controller-hit callbacks to whatever
    /// delegates have been attached. Each trigger adds its own instance to its target.
    /// </summary>
    public class Blue_System_Conllision_Helper : MonoBehaviour
    {
        /// <summary>
        /// Plain public delegate fields rather than events. Triggers combine onto them with +=, but
        /// any assignment with = would replace every existing subscriber.
        /// </summary>
        public TriggerDelegate TriggerEnter;
        public TriggerDelegate TriggerExit;
        public TriggerDelegate TriggerStay;
        public TriggerDelegate2D TriggerEnter2D;
        public TriggerDelegate2D TriggerExit2D;
        public TriggerDelegate2D TriggerStay2D;
        public CollisionDelegate CollisionEnter;
        public CollisionDelegate CollisionExit;
        public CollisionDelegate CollisionStay;
        public CollisionDelegate2D CollisionEnter2D;
        public CollisionDelegate2D CollisionExit2D;
        public CollisionDelegate2D CollisionStay2D;
        /// <summary>
        /// Receives Unity's OnControllerColliderHit, which Unity sends when a CharacterController
        /// on this object hits a collider while moving.
        /// </summary>
        public ControllerHit ControllerColliderHit;

        /// <summary>
        /// Always adds a new component and never reuses one, so each call returns a distinct
        /// helper.
        /// </summary>
        public static Blue_System_Conllision_Helper Add(UnityEngine.GameObject aim_object)
        {
            return aim_object.AddComponent<Blue_System_Conllision_Helper>();
        }

        public delegate void CollisionDelegate(UnityEngine.Collision collision);

        public delegate void CollisionDelegate2D(UnityEngine.Collision2D collision_2d);

        /// <summary>
        /// Each callback checks for null because invoking a delegate field with no subscribers
        /// would throw NullReferenceException.
        /// </summary>
        private void OnCollisionEnter(UnityEngine.Collision collision)
        {
            if(this.CollisionEnter != null)
            {
                this.CollisionEnter(collision);
            }
        }
        private void OnCollisionEnter2D(UnityEngine.Collision2D collision)
        {
            if(this.CollisionEnter2D != null)
            {
                this.CollisionEnter2D(collision);
            }
        }
        private void OnCollisionExit(UnityEngine.Collision collision)
        {
            if(this.CollisionExit != null)
            {
                this.CollisionExit(collision);
            }
        }
        private void OnCollisionExit2D(UnityEngine.Collision2D collision)
        {
            if(this.CollisionExit2D != null)
            {
                this.CollisionExit2D(collision);
            }
        }
        private void OnCollisionStay(UnityEngine.Collision collision)
        {
            if(this.CollisionStay != null)
            {
                this.CollisionStay(collision);
            }
        }
        private void OnCollisionStay2D(UnityEngine.Collision2D collision)
        {
            if(this.CollisionStay2D != null)
            {
                this.CollisionStay2D(collision);
            }
        }
        /// <summary>
        /// Forwards CharacterController hits to ControllerColliderHit subscribers, if any.
        /// </summary>
        private void OnControllerColliderHit(UnityEngine.ControllerColliderHit controller_collider_hit)
        {
            if(this.ControllerColliderHit != null)
            {
                this.ControllerColliderHit(controller_collider_hit);
            }
        }
        /// <summary>
        /// The trigger callbacks come from colliders marked as triggers, unlike the OnCollision
        /// callbacks above, which come from solid contacts.
        /// </summary>
        private void OnTriggerEnter(UnityEngine.Collider collider)
        {
            if(this.TriggerEnter != null)
            {
                this.TriggerEnter(collider);
            }
        }
        /// <summary>
        /// The 2D trigger callbacks come only from 2D physics and go to the TriggerDelegate2D
        /// fields.
        /// </summary>
        private void OnTriggerEnter2D(UnityEngine.Collider2D collider2D)
        {
            if(this.TriggerEnter2D != null)
            {
                this.TriggerEnter2D(collider2D);
            }
        }
        private void OnTriggerExit(UnityEngine.Collider collider)
        {
            if(this.TriggerExit != null)
            {
                this.TriggerExit(collider);
            }
        }
        private void OnTriggerExit2D(UnityEngine.Collider2D collider2D)
        {
            if(this.TriggerExit2D != null)
            {
                this.TriggerExit2D(collider2D);
            }
        }
        /// <summary>
        /// Like OnCollisionStay, this runs repeatedly while the overlap lasts.
        /// </summary>
        private void OnTriggerStay(UnityEngine.Collider collider)
        {
            if(this.TriggerStay != null)
            {
                this.TriggerStay(collider);
            }
        }
        private void OnTriggerStay2D(UnityEngine.Collider2D collider2D)
        {
            if(this.TriggerStay2D != null)
            {
                this.TriggerStay2D(collider2D);
            }
        }

        public delegate void ControllerHit(UnityEngine.ControllerColliderHit controller_collider_hit);

        public delegate void TriggerDelegate(UnityEngine.Collider collider);

        public delegate void TriggerDelegate2D(UnityEngine.Collider2D collider_2d);
    }

    /// <summary>
    /// Forwards Unity's enable, disable and visibility callbacks as parameterless delegates for the
    /// ON_ENABLE and ON_DISABLE triggers.
    /// </summary>
    public class Blue_System_Event_Helper : MonoBehaviour
    {
        public SystemEvent Enable;
        public SystemEvent Disable;
        public SystemEvent BecomeVisible;
        public SystemEvent BecameInvisible;

        /// <summary>
        /// Each call adds a separate helper instance to the given object.
        /// </summary>
        public static Blue_System_Event_Helper Add(UnityEngine.GameObject aim_object)
        {
            return aim_object.AddComponent<Blue_System_Event_Helper>();
        }

        /// <summary>
        /// Unity calls OnBecameInvisible when the object's renderer is no longer seen by any
        /// camera, so it only fires on objects that have a renderer.
        /// </summary>
        private void OnBecameInvisible()
        {
            if(this.BecameInvisible != null)
            {
                this.BecameInvisible();
            }
        }
        private void OnBecameVisible()
        {
            if(this.BecomeVisible != null)
            {
                this.BecomeVisible();
            }
        }
        /// <summary>
        /// The null check lets the helper exist, and be enabled or disabled, with no subscribers.
        /// </summary>
        private void OnDisable()
        {
            if(this.Disable != null)
            {
                this.Disable();
            }
        }
        private void OnEnable()
        {
            if(this.Enable != null)
            {
                this.Enable();
            }
        }

        public delegate void SystemEvent();
    }

    /// <summary>
    /// Forwards Unity's OnMouse callbacks as parameterless delegates. Unity only sends these to
    /// objects with a Collider.
    /// </summary>
    public class Blue_System_Mouse_Helper : MonoBehaviour
    {
        public MouseEvent Down;
        public MouseEvent Drag;
        public MouseEvent Enter;
        public MouseEvent Exit;
        public MouseEvent Over;
        public MouseEvent Up;

        /// <summary>
        /// Adds a new mouse helper each call; one target can carry several, each with its own
        /// subscriber.
        /// </summary>
        public static Blue_System_Mouse_Helper Add(UnityEngine.GameObject aim_object)
        {
            return aim_object.AddComponent<Blue_System_Mouse_Helper>();
        }

        /// <summary>
        /// Every callback is guarded so that an unsubscribed delegate is skipped instead of
        /// throwing.
        /// </summary>
        private void OnMouseDown()
        {
            if(this.Down != null)
            {
                this.Down();
            }
        }
        private void OnMouseDrag()
        {
            if(this.Drag != null)
            {
                this.Drag();
            }
        }
        private void OnMouseEnter()
        {
            if(this.Enter != null)
            {
                this.Enter();
            }
        }
        private void OnMouseExit()
        {
            if(this.Exit != null)
            {
                this.Exit();
            }
        }
        private void OnMouseOver()
        {
            if(this.Over != null)
            {
                this.Over();
            }
        }
        private void OnMouseUp()
        {
            if(this.Up != null)
            {
                this.Up();
            }
        }

        public delegate void MouseEvent();
    }

    /// <summary>
    /// Raises its event when a collider enters the trigger volume on a target object, optionally
    /// only for colliders whose GameObject name matches a filter list. The entering GameObject is
    /// written into _storeGameObject before SendEvent, so a "*variable" in the first parameter
    /// receives it.
    /// </summary>
    public class Blue_TRIGGER_ENTER : BlueViewBehaviour
    {
        private Blue_System_Conllision_Helper _collisionHelper;
        /// <summary>
        /// Receives the entering GameObject. It starts as a private instance and is replaced by the
        /// shared variable when the first parameter is "*name".
        /// </summary>
        private BlueGameObject _storeGameObject;
        /// <summary>
        /// The filter list; empty means that any entering collider fires. Each entry's Value is
        /// read at match time, so a later change to a variable's Value changes the filter.
        /// </summary>
        private List<BlueGameObject> _colliderGameObjectList = new List<BlueGameObject>();

        public Blue_TRIGGER_ENTER()
        {
            this._storeGameObject = new BlueGameObject();
        }
        public override void OnUpdate()
        {
        }
        /// <summary>
        /// Assigning the value before SendEvent lets event handlers read the entering object from
        /// the stored variable.
        /// </summary>
        private void TriggerEnter(UnityEngine.Collider collider)
        {
            // An empty filter accepts every collider that enters.
            if(this._colliderGameObjectList.Count == 0)
            {
                this._storeGameObject.Value = collider.gameObject;
                base.SendEvent();
            }
            else
            {
                // Matching is by GameObject name, not identity. For example, with the filter
                // "Cube", any object named Cube matches.
                int index = 0;
                while(index < this._colliderGameObjectList.Count)
                {
                    if(this._colliderGameObjectList[index].Value != null && collider.gameObject.name.Equals(this._colliderGameObjectList[index].Value.name))
                    {
                        this._storeGameObject.Value = collider.gameObject;
                        base.SendEvent();
                        // The break keeps one event per entry even if several filter entries share
                        // the same name.
                        break;
                    }
                    index++;
                }
            }
        }
        /// <summary>
        /// Destroying the helper stops trigger entries on the target from reaching this component.
        /// </summary>
        private void OnDestroy()
        {
            if(this._collisionHelper != null)
            {
                UnityEngine.Object.Destroy(this._collisionHelper);
            }
        }
        /// <summary>
        /// Parameters are the store variable or none/null, then an optional filter list, then an
        /// optional target. For example, "*hit", "Ball,*player", "Gate" stores entrants of Gate
        /// that are named Ball or share the player variable's object name.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            // Accepts one to three parameters. Unlike the other triggers, the first parameter is
            // required here.
            if(((para_array.Length != 1) && (para_array.Length != 2)) && (para_array.Length != 3))
            {
                Debug.LogError("TRIGGER_ENTER|触发器进入 触发传入参数需要为1个或者2个或者3个，请检查传入参数！");
                return false;
            }
            // The store must be a variable. Any plain text other than none or null is rejected.
            if(para_array[0].StartsWith("*"))
            {
                if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // An exact type comparison, so a subclass of BlueGameObject is also rejected.
                    if (!blueVar.GetType().Equals(typeof(BlueGameObject)))
                    {
                        Debug.LogError(("TRIGGER_ENTER|触发器进入 触发传入参数格式错误： + " + para_array[0]) + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                    // From here on, entering objects are written into the shared variable rather
                    // than the private default.
                    this._storeGameObject = (BlueGameObject)blueVar;
                }
                else
                {
                    Debug.LogError(("TRIGGER_ENTER|触发器进入 触发传入参数格式错误： + " + para_array[0]) + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if((para_array[0].ToLower() != "none") && (para_array[0].ToLower() != "null"))
            {
                Debug.LogError(("TRIGGER_ENTER|触发器进入 触发传入参数格式错误： + " + para_array[0]) + "，应为BlueGameObject类型或者None，请检查公式表填写！");
                return false;
            }
            // The filter parameter may also be none or null, which leaves the list empty and
            // accepts all colliders.
            if(para_array.Length > 1)
            {
                if((para_array[1].ToLower() != "none") && (para_array[1].ToLower() != "null"))
                {
                    // Splits on both the ASCII comma and the full-width comma. Entries are not
                    // trimmed, so "a, b" yields " b" with a leading space.
                    string[] filterNames = para_array[1].Split(new char[] { ',', '，' });
                    for(int i = 0; i < filterNames.Length; i++)
                    {
                        if(filterNames[i].StartsWith("*"))
                        {
                            // A variable filter entry must exist, must be exactly a BlueGameObject
                            // and must already hold an object with a Collider.
                            if(BlueVarManager.IsCreated(filterNames[i].Substring(1)))
                            {
                                IBlueVar blueVar = BlueVarManager.GetBlueVar(filterNames[i].Substring(1));
                                if(blueVar.GetType().Equals(typeof(BlueGameObject)))
                                {
                                    if(((BlueGameObject)blueVar).Value != null && ((BlueGameObject)blueVar).Value.GetComponent<Collider>() != null)
                                    {
                                        // The variable object itself is stored, so the filter
                                        // follows later changes to its Value.
                                        this._colliderGameObjectList.Add((BlueGameObject)blueVar);
                                    }
                                    else
                                    {
                                        Debug.LogError(("TRIGGER_ENTER|触发器进入 触发传入参数格式错误： + " + filterNames[i]) + "，该物体不存在Collider组件，请检查！");
                                        return false;
                                    }
                                }
                                else
                                {
                                    Debug.LogError(("TRIGGER_ENTER|触发器进入 触发传入参数格式错误： + " + filterNames[i]) + "，应为以*开头的BlueGameObject变量，请检查！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError(("TRIGGER_ENTER|触发器进入 触发传入参数格式错误： + " + filterNames[i]) + "，该BlueGameObject变量未创建，请检查公式表填写！");
                                return false;
                            }
                        }
                        else
                        {
                            // A named entry is resolved once, here, and wrapped in a new
                            // BlueGameObject that the rest of the program does not share.
                            GameObject filterObject = GameObjectTools.FindGameObject(filterNames[i]);
                            if(filterObject == null)
                            {
                                Debug.LogError(("TRIGGER_ENTER|触发器进入 触发传入参数格式错误： + " + filterNames[i]) + "，该物体不存在，请检查！");
                                return false;
                            }
                            // Entries without a Collider are rejected, since they could never
                            // enter a trigger.
                            if(filterObject.GetComponent<Collider>() != null)
                            {
                                BlueGameObject item = new BlueGameObject();
                                item.Value = filterObject;
                                this._colliderGameObjectList.Add(item);
                            }
                            else
                            {
                                Debug.LogError(("TRIGGER_ENTER|触发器进入 触发传入参数格式错误： + " + filterNames[i]) + "，该物体不存在Collider组件，请检查！");
                                return false;
                            }
                        }
                    }
                }
            }
            // The watched trigger object defaults to the trigger's own GameObject when only one or
            // two parameters are given.
            GameObject watchedObject = base.gameObject;
            if(para_array.Length > 2)
            {
                if(para_array[2].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        try
                        {
                            // The third parameter may name a variable. A wrong type throws and is
                            // reported below.
                            watchedObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[2].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError(("TRIGGER_ENTER|触发器进入 触发传入参数格式错误： " + para_array[2]) + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(("TRIGGER_ENTER|触发器进入 触发传入参数格式错误： " + para_array[2]) + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    watchedObject = GameObjectTools.FindGameObject(para_array[2]);
                }
                // Rejects an unresolved target before the helper is added.
                if(watchedObject == null)
                {
                    Debug.LogError(("TRIGGER_ENTER|触发器进入 触发中，物体" + para_array[2]) + "在场景中不存在！");
                    return false;
                }
            }
            // Adds a new collision helper to the watched object and hooks only its 3D TriggerEnter
            // delegate, so 2D trigger entries are not observed.
            this._collisionHelper = Blue_System_Conllision_Helper.Add(watchedObject);
            this._collisionHelper.TriggerEnter += new Blue_System_Conllision_Helper.TriggerDelegate(this.TriggerEnter);
            return true;
        }
    }
}
