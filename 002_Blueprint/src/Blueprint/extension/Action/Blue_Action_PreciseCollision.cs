/*
 * Tests whether one object, pushed along a chosen direction, would run into a second object. It
 * does this by building stripped-down physics clones of both objects and letting
 * PreciseCollisionHelper step the moving clone. ParaParser runs first: it resolves the objects,
 * direction mode, direction vector, result variable and trigger lists from text parameters, and
 * prepares the real objects' colliders and Rigidbody. Init and Active read the Boolean state and,
 * when it is true and no test is running, call CollisionDetect, which derives the world direction
 * and step size, places the clones and starts the helper. The helper reports back through
 * ResultSet, which stores the hit point, fires the success or failure triggers after the frame
 * ends and destroys the clones. _isUsed stays true from the start of CollisionDetect until
 * ResultSet, so overlapping tests are refused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Blueprint.framework.impl;
using Blueprint.framework.api;

namespace Blueprint.@extension.Action
{
    /// <summary>
    /// 精确碰撞
    /// </summary>
    public class Blue_Action_PreciseCollision : BlueActionBehaviour
    {
        /// <summary>
        /// Last Boolean read from the state variable; a test starts only while it is true.
        /// </summary>
        private bool _switch;                                       //开关
        /// <summary>
        /// Helper added to the static clone by CollisionDetect; its Result event calls back into
        /// ResultSet, and the field is set back to null after each test.
        /// </summary>
        private PreciseCollisionHelper st_PreciseCollision;         //助手脚本

        /// <summary>
        /// Chooses which axes the direction vector is expressed in; set by ParaParser from the
        /// third parameter.
        /// </summary>
        private ChooseMode _choose;                                 //向量方向选择
        private BlueGameObject _moveObj = new BlueGameObject();     //移动物体
        private BlueGameObject _collisionObj = new BlueGameObject();//碰撞物体
        /// <summary>
        /// Read only when _choose is SomeObject; its transform turns the local direction into world
        /// space.
        /// </summary>
        private BlueGameObject _refObj = new BlueGameObject();      //参考物体

        /// <summary>
        /// True when the fourth parameter named one BlueVector3 variable, so _direction is read;
        /// false when three components were given, so _x, _y and _z are read.
        /// </summary>
        private bool _isVector3Blue;                                //检视面板显示模式
        /// <summary>
        /// May be replaced by a shared variable in ParaParser, so its current value is read again
        /// on every test.
        /// </summary>
        private BlueVector3 _direction = new BlueVector3();         //方向向量
        /// <summary>
        /// Each component is either a shared BlueFloat or this instance holding a parsed literal.
        /// </summary>
        private BlueFloat _x = new BlueFloat();                     //方向向量x
        private BlueFloat _y = new BlueFloat();                     //方向向量y
        private BlueFloat _z = new BlueFloat();                     //方向向量z
        /// <summary>
        /// Tolerance for treating a direction as zero length and for the on-line tests;
        /// Vector3Equal uses its own smaller tolerance.
        /// </summary>
        private float EPSILON = 0.00001f;                            //精度
        /// <summary>
        /// Step length for box, sphere and other non-mesh colliders, a quarter of a bounding-box
        /// extent worked out in CollisionDetect.
        /// </summary>
        private float _moveSpeed = 1f;                              //推算移动速度  
        /// <summary>
        /// Unit vector that the step length is multiplied by before it is handed to the helper.
        /// </summary>
        private Vector3 _moveDirection = Vector3.forward;           //推算移动方向
        /// <summary>
        /// Written only by NearestPoint.
        /// </summary>
        private BlueBool _result = new BlueBool();                  //匹配结果
        /// <summary>
        /// Receives the hit point on success and Vector3.zero on failure; it is also read back by
        /// the repeat-test check in CollisionDetect.
        /// </summary>
        private BlueVector3 _resultPosition = new BlueVector3();    //碰撞位置

        /// <summary>
        /// Exists only between the start of CollisionDetect and ResultSet, and ResultSet uses its
        /// non-null state to know there is something to destroy.
        /// </summary>
        private GameObject _moveObjClone;                           //移动物体的克隆体
        private Transform _staticTransClone;                     //静止物体的克隆体
        /// <summary>
        /// Multicast delegates built from the sixth and seventh parameters, either at parse time or
        /// later through SetSuccessAction and SetFailAction.
        /// </summary>
        private System.Action _successTrigger;                      //匹配成功触发事件
        private System.Action _failTrigger;                         //匹配失败触发事件

        /// <summary>
        /// Set by ParaParser when the collider is exactly a MeshCollider; selects the smaller step
        /// and the convex adjustment.
        /// </summary>
        private bool _moveIsMeshCollider;                           //移动物体碰撞盒形状是否为多面体（Mesh）
        private bool _collisionIsMeshCollider;                      //静止物体碰撞盒形状是否为多面体（Mesh）
        /// <summary>
        /// Guard against a second test starting while the clones from the first still exist.
        /// </summary>
        private bool _isUsed;                                       //是否正在调用

        /// <summary>
        /// Direction and collision-object position from the previous test, compared at the start of
        /// CollisionDetect to skip an unchanged test.
        /// </summary>
        private Vector3 _lastDirection = Vector3.zero;              //最近一次的方向移动向量
        private Vector3 _lastCollisionObject = Vector3.zero;        //最近一次的静止物体的位置
        /// <summary>
        /// Whether the previous test reported a hit; the repeat check applies only after a success.
        /// </summary>
        private bool _lastSucceeded;

        public Blue_Action_PreciseCollision()
        {
            // Declares the Boolean state type that Init and Active cast StateVar.GetValue() to.
            AddType(typeof(System.Boolean));
        }

        /// <summary>
        /// Starts a test at once if the state is already true when the action is set up.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            _switch = (bool)StateVar.GetValue();
            if (_switch && !_isUsed)
            {
                CollisionDetect();
            }
        }

        /// <summary>
        /// Same guard as Init: a true state starts a test only when none is running.
        /// </summary>
        public override void Active()
        {
            _switch = (bool)StateVar.GetValue();
            if (_switch && !_isUsed)
            {
                CollisionDetect();
            }
        }

        /// <summary>
        /// Callback from the helper's Result event: records the outcome, queues the triggers and
        /// tears down both clones.
        /// </summary>
        private void ResultSet(bool is_succeded, Vector3 collision_point)
        {
            // Cleared first, so a state change handled by the triggers can start a new test.
            _isUsed = false;
            _lastSucceeded = is_succeded;
            if (is_succeded)
            {
                _resultPosition.Value = collision_point;
                StartCoroutine(CustomTrigger(true));
            }
            else
            {
                // A failed test writes zero; the repeat check ignores it because it applies only
                // after a success.
                _resultPosition.Value = Vector3.zero;
                StartCoroutine(CustomTrigger(false));
            }

            // The helper is destroyed on its own as well as through its clone, and both fields are
            // nulled so the next test builds fresh ones.
            if (_moveObjClone != null)
            {
                if (st_PreciseCollision != null) { GameObject.Destroy(st_PreciseCollision); }
                GameObject.Destroy(_moveObjClone);
                _moveObjClone = null;
                st_PreciseCollision = null;
            }
            if (_staticTransClone != null)                                               //销毁克隆体世界物体
            {
                GameObject.Destroy(_staticTransClone.gameObject);
            }
        }

        /// <summary>
        /// Yields before invoking, so listeners run after ResultSet has returned and after both
        /// clones have been queued for destruction.
        /// </summary>
        private IEnumerator CustomTrigger(bool is_success)
        {
            yield return new WaitForEndOfFrame();
            if (is_success)                                         //碰撞成功触发事件
            {
                if (_successTrigger != null) { _successTrigger(); }
            }
            else                                                    //碰撞失败触发事件
            {
                if (_failTrigger != null) { _failTrigger(); }
            }
        }

        /// <summary>
        /// Per-component comparison with a tolerance of 0.000001; for example (1, 2, 3) and
        /// (1.0000005, 2, 3) count as equal.
        /// </summary>
        private bool Vector3Equal(Vector3 a, Vector3 b)
        {
            float epsilon = 0.000001f;
            if (Mathf.Abs(a.x - b.x) < epsilon && Mathf.Abs(a.y - b.y) < epsilon && Mathf.Abs(a.z - b.z) < epsilon)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 碰撞检测
        /// </summary>
        private void CollisionDetect()
        {
            // Set before any early return, and every path then ends in ResultSet, which clears it.
            _isUsed = true;
            Vector3 direction = Vector3.zero;
            if (_isVector3Blue)
            {
                direction = _direction.Value;
            }
            else
            {
                direction = new Vector3(_x.Value, _y.Value, _z.Value);
            }

            // Repeat check: same direction, collision object still within tolerance of its last
            // position, and moving object already at the last stored hit point. The stored success
            // is then reported again without building clones.
            if (_lastSucceeded && _lastDirection.Equals(direction) && Vector3Equal(_collisionObj.Value.transform.position, _lastCollisionObject) && Vector3Equal(_moveObj.Value.transform.position, _resultPosition.Value))
            {
                ResultSet(true, _resultPosition.Value);
                return;
            }
            else
            {
                // Remembers the raw direction before it is turned into world space, so the next
                // comparison uses the same form.
                _lastDirection = direction;
                _lastCollisionObject = _collisionObj.Value.transform.position;
            }

            // In World mode the vector is used unchanged; TransformDirection applies rotation but
            // not scale, so only the axes change.
            if (_choose == ChooseMode.Self)
            {
                direction = _moveObj.Value.transform.TransformDirection(direction);
            }
            else if (_choose == ChooseMode.SomeObject)
            {
                direction = _refObj.Value.transform.TransformDirection(direction);
            }
            // A zero direction falls back to pointing from the moving object toward the collision
            // object.
            if (direction.magnitude < EPSILON)
            {
                direction = _collisionObj.Value.transform.position - _moveObj.Value.transform.position;
                if (direction.magnitude < EPSILON)
                {
                    // Both objects share a pivot, so a tiny +x vector is used only to give
                    // normalized a non-zero input.
                    direction = new Vector3(0.001f, 0, 0);
                }
            }
            // Normalizing keeps the step length independent of how long the configured vector was.
            _moveDirection = direction.normalized;

            // Unity's world-space axis-aligned bounds of both colliders; the extents below set how
            // far the clone moves per step.
            Vector3 bound_moveObjMax = _moveObj.Value.GetComponent<Collider>().bounds.max;
            Vector3 bound_moveObjMin = _moveObj.Value.GetComponent<Collider>().bounds.min;
            Vector3 bound_collisionObjMax = _collisionObj.Value.GetComponent<Collider>().bounds.max;
            Vector3 bound_collisionObjMin = _collisionObj.Value.GetComponent<Collider>().bounds.min;

            float d_x1 = 0f;
            float d_y1 = 0f;
            float d_z1 = 0f;
            float d_x2 = 0f;
            float d_y2 = 0f;
            float d_z2 = 0f;
            // For each axis the larger of the two extents goes into the 1 slot and the smaller
            // into the 2 slot. For a 2x1x4 mover and a 3x0.5x4 target this gives d_x1=3, d_y1=1,
            // d_z1=4 and d_x2=2, d_y2=0.5, d_z2=4.
            if (Mathf.Abs(bound_moveObjMax.x - bound_moveObjMin.x) > Mathf.Abs(bound_collisionObjMax.x - bound_collisionObjMin.x))
            {
                d_x1 = Mathf.Abs(bound_moveObjMax.x - bound_moveObjMin.x);
                d_x2 = Mathf.Abs(bound_collisionObjMax.x - bound_collisionObjMin.x);
            }
            else
            {
                d_x2 = Mathf.Abs(bound_moveObjMax.x - bound_moveObjMin.x);
                d_x1 = Mathf.Abs(bound_collisionObjMax.x - bound_collisionObjMin.x);
            }
            if (Mathf.Abs(bound_moveObjMax.y - bound_moveObjMin.y) > Mathf.Abs(bound_collisionObjMax.y - bound_collisionObjMin.y))
            {
                d_y1 = Mathf.Abs(bound_moveObjMax.y - bound_moveObjMin.y);
                d_y2 = Mathf.Abs(bound_collisionObjMax.y - bound_collisionObjMin.y);
            }
            else
            {
                d_y2 = Mathf.Abs(bound_moveObjMax.y - bound_moveObjMin.y);
                d_y1 = Mathf.Abs(bound_collisionObjMax.y - bound_collisionObjMin.y);
            }
            if (Mathf.Abs(bound_moveObjMax.z - bound_moveObjMin.z) > Mathf.Abs(bound_collisionObjMax.z - bound_collisionObjMin.z))
            {
                d_z1 = Mathf.Abs(bound_moveObjMax.z - bound_moveObjMin.z);
                d_z2 = Mathf.Abs(bound_collisionObjMax.z - bound_collisionObjMin.z);
            }
            else
            {
                d_z2 = Mathf.Abs(bound_moveObjMax.z - bound_moveObjMin.z);
                d_z1 = Mathf.Abs(bound_collisionObjMax.z - bound_collisionObjMin.z);
            }
            // A quarter of the smallest of the larger extents; with the numbers above, min(3, 1,
            // 4) * 0.25 = 0.25.
            _moveSpeed = Mathf.Min(new float[] { d_x1, d_y1, d_z1 }) * 0.25f;
            // d_x2 is reused for the finer step: a quarter of the smallest of the smaller extents,
            // min(2, 0.5, 4) * 0.25 = 0.125 above.
            d_x2 = Mathf.Min(new float[] { d_x2, d_y2, d_z2 }) * 0.25f;

            // PhysX reports no contacts between two non-convex mesh colliders, so at least one
            // side must be convex.
            if (_moveIsMeshCollider && _collisionIsMeshCollider)//当2个碰撞体都是Mesh碰撞盒时，需要将移动物体的碰撞体convex属性变为true
            {
                // The flag is set on the real moving object before it is cloned, so the clone
                // inherits it and the original keeps the change after the test.
                if (!((MeshCollider)_moveObj.Value.GetComponent<Collider>()).convex && !((MeshCollider)_collisionObj.Value.GetComponent<Collider>()).convex)
                {
                    ((MeshCollider)_moveObj.Value.GetComponent<Collider>()).convex = true;
                }
            }

            // Cloning copies the moving object's own components, including the Rigidbody and
            // collider prepared by ParaParser.
            _moveObjClone = GameObject.Instantiate(_moveObj.Value);                                      //克隆体克隆当前移动物体
            // Children are removed so their colliders and scripts take no part in the test;
            // Destroy is deferred to the end of the frame, so the loop is not disturbed.
            if (_moveObjClone.transform.childCount > 0)                 //销毁克隆体的所有子物体
            {
                foreach (Transform tran in _moveObjClone.transform)
                {
                    Destroy(tran.gameObject);
                }
            }
            // Keeps only Transform, rigidbodies and colliders matched by exact type; renderers,
            // scripts and anything else are removed so the clone is an invisible physics body.
            Component[] coms = _moveObjClone.GetComponents<Component>();    //销毁克隆体的不必要组件
            for (int i = 0; i < coms.Length; i++)
            {
                if (coms[i].GetType() == typeof(Transform)) { continue; }
                if (coms[i].GetType() == typeof(Rigidbody)) { continue; }
                if (coms[i].GetType() == typeof(Rigidbody2D)) { continue; }
                if (coms[i].GetType() == typeof(BoxCollider)) { continue; }
                if (coms[i].GetType() == typeof(MeshCollider)) { continue; }
                if (coms[i].GetType() == typeof(SphereCollider)) { continue; }
                if (coms[i].GetType() == typeof(CapsuleCollider)) { continue; }
                if (coms[i].GetType() == typeof(WheelCollider)) { continue; }
                if (coms[i].GetType() == typeof(TerrainCollider)) { continue; }
                if (coms[i].GetType() == typeof(BoxCollider2D)) { continue; }
                if (coms[i].GetType() == typeof(CircleCollider2D)) { continue; }
                if (coms[i].GetType() == typeof(EdgeCollider2D)) { continue; }
                if (coms[i].GetType() == typeof(PolygonCollider2D)) { continue; }
                Destroy(coms[i]);
            }

            // The suffix marks the clone in the scene hierarchy.
            _moveObjClone.name = _moveObj.Value.name + "_PRECISE_COLLISION";
            // Aligns the clone exactly with the moving object before any jump ahead.
            _moveObjClone.transform.position = _moveObj.Value.transform.position;
            _moveObjClone.transform.rotation = _moveObj.Value.transform.rotation;

            // Only when the target lies within 80 degrees of the travel direction can the clone be
            // jumped forward without passing it.
            float angleToTarget = Vector3.Angle(direction, _collisionObj.Value.transform.position - _moveObjClone.transform.position);
            if (angleToTarget < 80f)
            {
                // Diagonals of both bounding boxes, used as a safety margin around the jump.
                float moveDiagonal = (_moveObj.Value.GetComponent<Collider>().bounds.max - _moveObj.Value.GetComponent<Collider>().bounds.min).magnitude;
                float collisionDiagonal = (_collisionObj.Value.GetComponent<Collider>().bounds.max - _collisionObj.Value.GetComponent<Collider>().bounds.min).magnitude;
                // Jump only when the pivots are farther apart than twice the summed diagonals.
                // With moveDiagonal=2, collisionDiagonal=3 and a distance of 30, the margin is 10 and the clone starts 20
                // units along the direction.
                if ((_moveObj.Value.transform.position - _collisionObj.Value.transform.position).magnitude > 2f * (moveDiagonal + collisionDiagonal))
                {
                    Ray ray = new Ray(_moveObj.Value.transform.position, direction);
                    // Ray keeps a unit direction, so GetPoint's argument is a distance in world
                    // units.
                    _moveObjClone.transform.position = ray.GetPoint((_moveObj.Value.transform.position - _collisionObj.Value.transform.position).magnitude - 2f * (moveDiagonal + collisionDiagonal));
                }
            }
            // Clone of the static object at its current pose; it is the body the moving clone is
            // stepped against.
            _staticTransClone = GameObject.Instantiate(_collisionObj.Value.transform, _collisionObj.Value.transform.position, _collisionObj.Value.transform.rotation);          //克隆体克隆当前静止物体
            if (_staticTransClone.childCount > 0)                         //销毁克隆体的所有子物体
            {
                foreach (Transform tran in _staticTransClone)
                {
                    Destroy(tran.gameObject);
                }
            }
            // Same exact-type filter as for the moving clone.
            Component[] coms2 = _staticTransClone.GetComponents<Component>();           //销毁克隆体的不必要组件
            for (int i = 0; i < coms2.Length; i++)
            {
                if (coms2[i].GetType() == typeof(Transform)) { continue; }
                if (coms2[i].GetType() == typeof(Rigidbody)) { continue; }
                if (coms2[i].GetType() == typeof(Rigidbody2D)) { continue; }
                if (coms2[i].GetType() == typeof(BoxCollider)) { continue; }
                if (coms2[i].GetType() == typeof(MeshCollider)) { continue; }
                if (coms2[i].GetType() == typeof(SphereCollider)) { continue; }
                if (coms2[i].GetType() == typeof(CapsuleCollider)) { continue; }
                if (coms2[i].GetType() == typeof(WheelCollider)) { continue; }
                if (coms2[i].GetType() == typeof(TerrainCollider)) { continue; }
                if (coms2[i].GetType() == typeof(BoxCollider2D)) { continue; }
                if (coms2[i].GetType() == typeof(CircleCollider2D)) { continue; }
                if (coms2[i].GetType() == typeof(EdgeCollider2D)) { continue; }
                if (coms2[i].GetType() == typeof(PolygonCollider2D)) { continue; }
                Destroy(coms2[i]);
            }

            // The helper lives on the static clone, so destroying that clone in ResultSet also
            // removes the helper.
            st_PreciseCollision = _staticTransClone.gameObject.AddComponent<PreciseCollisionHelper>();
            // Subscribed before StartMove, so a result reported during the call still reaches
            // ResultSet.
            st_PreciseCollision.Result += this.ResultSet;
            // A mesh collider on either side uses the finer d_x2 step, since larger steps can jump
            // through a mesh surface.
            if (_moveIsMeshCollider || _collisionIsMeshCollider)        //有Mesh碰撞盒参与，速度过快会错误
            {
                st_PreciseCollision.StartMove(d_x2 * _moveDirection, _moveObjClone.transform);
            }
            else
            {
                st_PreciseCollision.StartMove(_moveSpeed * _moveDirection, _moveObjClone.transform);
            }
        }






        /// <summary>
        /// Separate geometric test that writes _result instead of using physics: it finds a point
        /// on the travel line and checks box overlap there.
        /// </summary>
        private void NearestPoint()
        {
            Debug.Log("运行了");

            Vector3 direction = Vector3.zero;
            if (_isVector3Blue)
            {
                direction = _direction.Value;
            }
            else
            {
                direction = new Vector3(_x.Value, _y.Value, _z.Value);
            }

            if (_choose == ChooseMode.Self)
            {
                direction = _moveObj.Value.transform.TransformDirection(direction);
            }
            else if (_choose == ChooseMode.SomeObject)
            {
                direction = _refObj.Value.transform.TransformDirection(direction);
            }

            // Uses bounding-box centres rather than pivots, so the offset between them is added
            // back later.
            Vector3 p_m = _moveObj.Value.GetComponent<Collider>().bounds.center;
            Vector3 p_c = _collisionObj.Value.GetComponent<Collider>().bounds.center;
            // Same zero-length fallback as CollisionDetect, except that coincident centres end the
            // test with no result written.
            if (direction.magnitude < EPSILON)
            {
                direction = p_c - p_m;
                if (direction.magnitude < EPSILON)
                {
                    Debug.Log("2点完全重合的情况！");
                    return;
                }
            }
            // When the target centre lies on the travel line, the outcome is decided from the
            // angle alone.
            if (PointOnTheLine(p_m, direction, p_c))
            {
                Debug.Log("在同一条直线上！");
                Debug.Log("计算角度值：" + Vector3.Angle(direction, p_c - p_m));
                // Both branches write false; the angle only selects which message is logged.
                if (Vector3.Angle(direction, p_c - p_m) > 5f)
                {
                    Debug.LogError("不在同一个方向上，一定不想交！");
                    _result.Value = false;
                    return;
                }
                else
                {
                    Debug.Log("在同一条直线的同一个方向上，可能会相交！");
                    _result.Value = false;
                    return;
                }

            }
            else
            {
                // Picks a point on the travel line from the two centres and the direction.
                Vector3 p_nearest = CalculatePER(p_m, direction, p_c);
                // Converts a centre position back into a pivot position; for example, a pivot at
                // (0, 0, 0) with its bounds centred at (0, 1, 0) gives an offset of (0, -1, 0).
                Vector3 offset = _moveObj.Value.transform.position - _moveObj.Value.GetComponent<Collider>().bounds.center;
                Vector3 p_nearest_result = p_nearest + offset;

                // Renderer and MeshFilter are removed, but the collider stays so its bounds can be
                // read at the new position.
                GameObject clone_m = GameObject.Instantiate(_moveObj.Value);
                if (clone_m.GetComponent<Renderer>() != null)
                {
                    Destroy(clone_m.GetComponent<Renderer>());
                }
                if (clone_m.GetComponent<MeshFilter>() != null)
                {
                    Destroy(clone_m.GetComponent<MeshFilter>());
                }
                // Moving the transform updates the clone's collider bounds, which are read next.
                clone_m.transform.position = p_nearest_result;

                Vector3 bound_moveObjMax = clone_m.GetComponent<Collider>().bounds.max;
                Vector3 bound_moveObjMin = clone_m.GetComponent<Collider>().bounds.min;
                Vector3 bound_collisionObjMax = _collisionObj.Value.GetComponent<Collider>().bounds.max;
                Vector3 bound_collisionObjMin = _collisionObj.Value.GetComponent<Collider>().bounds.min;

                // Each axis starts as overlapping and is cleared when the intervals are separate.
                bool is_match_x = true;
                bool is_match_y = true;
                bool is_match_z = true;

                // Separation test per axis: with mover [0, 2] and target [3, 5], min 0 < 3 and 3 >
                // 2, so x does not overlap; touching edges still count as overlap.
                if (bound_moveObjMin.x < bound_collisionObjMin.x)
                {
                    if (bound_collisionObjMin.x > bound_moveObjMax.x)
                    {
                        is_match_x = false;
                    }
                }
                else
                {
                    if (bound_moveObjMin.x > bound_collisionObjMax.x)
                    {
                        is_match_x = false;
                    }
                }
                if (bound_moveObjMin.y < bound_collisionObjMin.y)
                {
                    if (bound_collisionObjMin.y > bound_moveObjMax.y)
                    {
                        is_match_y = false;
                    }
                }
                else
                {
                    if (bound_moveObjMin.y > bound_collisionObjMax.y)
                    {
                        is_match_y = false;
                    }
                }
                if (bound_moveObjMin.z < bound_collisionObjMin.z)
                {
                    if (bound_collisionObjMin.z > bound_moveObjMax.z)
                    {
                        is_match_z = false;
                    }
                }
                else
                {
                    if (bound_moveObjMin.z > bound_collisionObjMax.z)
                    {
                        is_match_z = false;
                    }
                }
                // _result is set true only when all three axes overlap; otherwise it keeps its
                // earlier value.
                if (is_match_x && is_match_y && is_match_z)
                {
                    _result.Value = true;
                }
            }
        }

        /// <summary>
        /// Decides whether p2 lies on the line through p1 along direction, within EPSILON.
        /// </summary>
        private bool PointOnTheLine(Vector3 p1, Vector3 direction, Vector3 p2)                     //方向向量直线，是否通过某点
        {
            int count_zero = 0;
            string less_zero = string.Empty;
            // A near-zero component forces the line to keep p1's coordinate on that axis, so p2
            // must match it or the answer is false at once.
            if (Mathf.Abs(direction.x) < EPSILON)
            {
                if (Mathf.Abs(p1.x - p2.x) < EPSILON)
                {
                    count_zero += 1;
                    less_zero = "x";
                }
                else
                {
                    return false;
                }
            }
            if (Mathf.Abs(direction.y) < EPSILON)
            {
                if (Mathf.Abs(p1.y - p2.y) < EPSILON)
                {
                    count_zero += 1;
                    less_zero = "y";
                }
                else
                {
                    return false;
                }
            }
            if (Mathf.Abs(direction.z) < EPSILON)
            {
                if (Mathf.Abs(p1.z - p2.z) < EPSILON)
                {
                    count_zero += 1;
                    less_zero = "z";
                }
                else
                {
                    return false;
                }
            }
            // With two or more zero components, the remaining coordinate is free along the line,
            // so matching the others is enough; this also holds when all three are zero.
            if (count_zero >= 2)
            {
                return true;
            }

            // With one zero axis, the check becomes a 2D cross product on the other two axes: y
            // and z by default, x and z when y is zero, x and y when z is zero.
            if (count_zero == 1)
            {
                float p_x = p2.y;
                float p_t = p1.y;
                float p_y = p2.z;
                float p_z = p1.z;
                float d_y = direction.y;
                float d_z = direction.z;
                if (less_zero == "y")
                {
                    p_x = p2.x;
                    p_t = p1.x;
                    d_y = direction.x;
                }
                else if (less_zero == "z")
                {
                    p_x = p2.x;
                    p_t = p1.x;
                    d_y = direction.x;
                    p_y = p2.y;
                    p_z = p1.y;
                    d_z = direction.y;
                }

                // Zero cross product of (p2 - p1) and the direction in that plane means they are
                // parallel.
                if (Mathf.Abs((p_x - p_t) * d_z - (p_y - p_z) * d_y) < EPSILON)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // No zero components: both the x-y and y-z cross products must vanish. For p1 =
                // (0,0,0), direction (1,2,3) and p2 = (2,4,6), both give 2*2-4*1 = 0 and 4*3-6*2 =
                // 0, so the result is true.
                if (Mathf.Abs((p2.x - p1.x) * direction.y - (p2.y - p1.y) * direction.x) < EPSILON)
                {
                    if (Mathf.Abs((p2.y - p1.y) * direction.z - (p2.z - p1.z) * direction.y) < EPSILON)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

        }

        /// <summary>
        /// Returns a point on the line through p_a along direction, chosen by closed-form
        /// expressions that divide by the first non-zero component of direction.
        /// </summary>
        private Vector3 CalculatePER(Vector3 p_a, Vector3 direction, Vector3 p_b)                 //计算空间的垂直距离的点
        {
            Vector3 p_direct = Vector3.zero;
            // The branch is chosen so that the divisor is never near zero.
            if (Mathf.Abs(direction.x) < EPSILON)
            {
                if (Mathf.Abs(direction.y) < EPSILON)
                {
                    // A line along z only: x and y come from p_a and z from p_b.
                    p_direct.x = p_a.x;
                    p_direct.y = p_a.y;
                    p_direct.z = p_b.z;
                }
                else
                {
                    // direction.x is zero, so x stays p_a.x and y is solved in terms of
                    // direction.y; z is then placed on the line from y.
                    p_direct.x = p_a.x;
                    p_direct.y = (p_b.y * direction.y + p_a.y * direction.z * direction.z / direction.y - direction.z * direction.z / direction.y * (p_a.z - p_b.z)) / (direction.y + direction.z * direction.z / direction.y);
                    p_direct.z = (direction.z / direction.y) * (p_direct.y - p_a.y) + p_a.z;
                }
            }
            else
            {
                // General case: x is solved first, then y and z follow the line's slopes relative
                // to x, so the result always lies on the line through p_a.
                p_direct.x = (p_b.x * direction.x + p_a.x * direction.y * direction.y / direction.x + p_a.x * direction.z * direction.z / direction.x - direction.y * direction.y / direction.x * (p_a.y - p_b.y) - direction.z * direction.z / direction.x * (p_a.z - p_b.z)) / (direction.x + direction.y * direction.y / direction.x + direction.z * direction.z / direction.x);
                p_direct.y = direction.y / direction.x * (p_direct.x - p_a.x) + p_a.y;
                p_direct.z = direction.z / direction.x * (p_direct.x - p_a.x) + p_a.z;
            }
            return p_direct;
        }
























        /// <summary>
        /// 打包器解析传入参数
        /// 5个、6个或者7个参数
        /// [0]移动物体，【BlueString动态读取BlueVar变量】或【物体的名字】
        /// [1]对比物体，【BlueString动态读取BlueVar变量】或【物体的名字】
        /// [2]选择方向，【BlueString动态读取BlueVar变量】
        /// [3]方向向量，检视面板双模式，【BlueVector3变量】或【float,float,float】
        /// [4]碰撞位置，【BlueVector3变量】
        /// [5]匹配成功触发的自定义触发【可选，BlueString动态读取BlueVar变量】或【string或多个string以分隔符分隔】
        /// [6]匹配失败触发的自定义触发【可选，BlueString动态读取BlueVar变量】或【string或多个string以分隔符分隔】
        /// </summary>
        /// <param name="para_array"></param>
        /// <returns></returns>
        public override bool ParaParser(string[] para_array)
        {
            // Parameter layout is given in the summary above; anything outside five to seven
            // parameters is rejected before any field is touched.
            if (para_array.Length != 5 && para_array.Length != 6 && para_array.Length != 7)
            {
                Debug.LogError("PRECISE_COLLISION|精确碰撞 响应需要传入5个、6个或者7个参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            // A leading * names a shared variable; any other text is looked up as a scene object
            // name.
            if (para_array[0].StartsWith("*"))//获取移动物体，BlueVar && GameObject
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueObj = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // A BlueString is resolved to an object once, here; later changes to the
                    // string are not seen.
                    if (blueObj.GetType() == typeof(BlueString))                    //BlueVar是string类型
                    {
                        GameObject objStr = GameObjectTools.FindGameObject(((BlueString)blueObj).Value);
                        if (objStr == null)
                        {
                            Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入参数格式错误，当前BlueString对应的GameObject在场景中找不到，BlueString为： " + para_array[0] + "，其值为：" + ((BlueString)blueObj).Value + "，请检查！");
                            return false;
                        }
                        _moveObj.Value = objStr;
                    }
                    else if (blueObj.GetType() == typeof(BlueGameObject))           //BlueVar是GameObject类型
                    {
                        GameObject objStr = ((BlueGameObject)blueObj).Value;
                        if (objStr == null)
                        {
                            Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入参数格式错误，当前BlueGameObject对应的GameObject为null，BlueGameObject为： " + para_array[0] + "，请检查！");
                            return false;
                        }
                        // A BlueGameObject replaces the field itself, so CollisionDetect reads the
                        // variable's current object on each test.
                        _moveObj = (BlueGameObject)blueObj;
                    }
                    else
                    {
                        Debug.LogError("PRECISE_COLLISION|精确碰撞  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueString类型或者BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                GameObject obj = GameObjectTools.FindGameObject(para_array[0]);
                if (obj == null)
                {
                    Debug.LogError("PRECISE_COLLISION|精确碰撞 响应参数错误，当前场景中找不到该物体，当前填写参数为：" + para_array[0] + "，请检查！");
                    return false;
                }
                _moveObj.Value = obj;
            }

            // Colliders are required on both objects, because CollisionDetect reads their bounds
            // and the clones collide through them.
            if (_moveObj.Value.GetComponent<Collider>() == null)            //移动物体碰撞体组件必须
            {
                Debug.LogError("PRECISE_COLLISION|精确碰撞 响应参数错误，移动物体必须添加Collider组件，物体名参数为：" + para_array[0] + "，请检查！");
                return false;
            }
            // Forced off, since a trigger collider produces no contacts for the physics test.
            _moveObj.Value.GetComponent<Collider>().isTrigger = false;
            if (_moveObj.Value.GetComponent<Collider>().GetType() == typeof(MeshCollider))
            {
                _moveIsMeshCollider = true;
            }

            // A frozen, gravity-free Rigidbody is added or adjusted on the real object and is
            // copied into the clone.
            if (_moveObj.Value.GetComponent<Rigidbody>() == null)
            {
                _moveObj.Value.AddComponent<Rigidbody>();
            }
            _moveObj.Value.GetComponent<Rigidbody>().useGravity = false;
            _moveObj.Value.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

            if (para_array[1].StartsWith("*"))//获取碰撞物体，BlueVar && GameObject
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar blueObj = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blueObj.GetType() == typeof(BlueString))                                //BlueVar是string类型
                    {
                        GameObject objStr = GameObjectTools.FindGameObject(((BlueString)blueObj).Value);
                        if (objStr == null)
                        {
                            Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入参数格式错误，当前BlueString对应的GameObject在场景中找不到，BlueString为： " + para_array[1] + "，其值为：" + ((BlueString)blueObj).Value + "，请检查！");
                            return false;
                        }
                        _collisionObj.Value = objStr;
                    }
                    else if (blueObj.GetType() == typeof(BlueGameObject))                        //BlueVar是GameObject类型
                    {
                        GameObject objStr = ((BlueGameObject)blueObj).Value;
                        if (objStr == null)
                        {
                            Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入参数格式错误，当前BlueGameObject对应的GameObject为null，BlueGameObject为： " + para_array[1] + "，请检查！");
                            return false;
                        }
                        _collisionObj = (BlueGameObject)blueObj;
                    }
                    else
                    {
                        Debug.LogError("PRECISE_COLLISION|精确碰撞  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueString类型或者BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                GameObject obj = GameObjectTools.FindGameObject(para_array[1]);
                if (obj == null)
                {
                    Debug.LogError("PRECISE_COLLISION|精确碰撞 响应参数错误，当前场景中找不到该物体，当前填写参数为：" + para_array[1] + "，请检查！");
                    return false;
                }
                _collisionObj.Value = obj;
            }

            // Runs before the collider check below, so a Rigidbody here is frozen even if parsing
            // then fails.
            if (_collisionObj.Value.GetComponent<Rigidbody>() != null)                          //静态场景物体带Rigidbody组件的，碰撞后会自己旋转90°
            {
                _collisionObj.Value.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            }

            if (_collisionObj.Value.GetComponent<Collider>() == null)          //碰撞物体碰撞体组件必须
            {
                Debug.LogError("PRECISE_COLLISION|精确碰撞 响应参数错误，移动物体必须添加Collider组件，物体名参数为：" + para_array[1] + "，请检查！");
                return false;
            }
            _collisionObj.Value.GetComponent<Collider>().isTrigger = false;
            if (_collisionObj.Value.GetComponent<Collider>().GetType() == typeof(MeshCollider))
            {
                _collisionIsMeshCollider = true;
            }

            // Compared in lower case, so "World" and "SELF" are accepted; any other text is taken
            // as a reference object.
            string mode = para_array[2].ToLower();
            if (mode == "world" || mode == "世界")
            {
                _choose = ChooseMode.World;
            }       
            else if (mode == "self" || mode == "相对" || mode == "自身") 
            {
                _choose = ChooseMode.Self;
            }      
            else
            {
                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        IBlueVar blueObj = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                        if (blueObj.GetType() == typeof(BlueString))                    //BlueVar是string类型
                        {
                            GameObject objStr = GameObjectTools.FindGameObject(((BlueString)blueObj).Value);
                            if (objStr == null)
                            {
                                Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入参数格式错误，当前BlueString对应的GameObject在场景中找不到，BlueString为： " + para_array[2] + "，其值为：" + ((BlueString)blueObj).Value + "，请检查！");
                                return false;
                            }
                            _refObj.Value = objStr;
                        }
                        else if (blueObj.GetType() == typeof(BlueGameObject))           //BlueVar是GameObject类型
                        {
                            GameObject objStr = ((BlueGameObject)blueObj).Value;
                            if (objStr == null)
                            {
                                Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入参数格式错误，当前BlueGameObject对应的GameObject为null，BlueGameObject为： " + para_array[2] + "，请检查！");
                                return false;
                            }
                            _refObj = (BlueGameObject)blueObj;
                        }
                        else
                        {
                            Debug.LogError("PRECISE_COLLISION|精确碰撞  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueString类型或者BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    GameObject obj = GameObjectTools.FindGameObject(para_array[2]);
                    if (obj == null)
                    {
                        Debug.LogError("PRECISE_COLLISION|精确碰撞 响应参数错误，第3个参数应该为“World”或者“世界”、“Self”或者“相对”、或者某个物体的名字，当前场景中找不到该物体，当前填写参数为：" + para_array[2] + "，请检查！");
                        return false;
                    }
                    _refObj.Value = obj;
                }
                // Reached only after a reference object was found.
                _choose = ChooseMode.SomeObject;
            }

            // A * with no comma names one BlueVector3; text with commas takes the per-component
            // path, even when it starts with *.
            if (para_array[3].StartsWith("*") && !para_array[3].Contains(",") && !para_array[3].Contains("，"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar blueObj = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (blueObj.GetType() == typeof(BlueVector3))                    //BlueVar是Vector3类型
                    {
                        _direction = (BlueVector3)blueObj;
                        _isVector3Blue = true;
                    }
                    else
                    {
                        Debug.LogError("PRECISE_COLLISION|精确碰撞  响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是BlueVector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _isVector3Blue = false;
                // Splits on both the ASCII and the full-width comma, so "1,0，0" gives three parts.
                string[] vec3 = para_array[3].Split(new char[] { ',', '，' });
                if (vec3.Length != 3)
                {
                    Debug.LogError("PRECISE_COLLISION|精确碰撞 响应参数错误，此处填Vector3变量，应该以2个逗号分隔，当前值为：" + para_array[3] + "，请检查！");
                    return false;
                }
                float vec;
                for (int i = 0; i < vec3.Length; i++)
                {
                    // Each part may be a shared BlueFloat, which replaces that component's field,
                    // or a literal.
                    if (vec3[i].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(vec3[i].Substring(1)))
                        {
                            IBlueVar blueObj = BlueVarManager.GetBlueVar(vec3[i].Substring(1));
                            if (blueObj.GetType() == typeof(BlueFloat))
                            {
                                if (i == 0)
                                {
                                    _x = (BlueFloat)blueObj;
                                }
                                else if (i == 1)
                                {
                                    _y = (BlueFloat)blueObj;
                                }
                                else
                                {
                                    _z = (BlueFloat)blueObj;
                                }
                            }
                            else
                            {
                                Debug.LogError("PRECISE_COLLISION|精确碰撞  响应传入参数格式错误： " + vec3[i] + "，该BlueVar变量不是BlueFloat类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入参数格式错误： " + vec3[i] + "，系统中没有该BlueVar变量！");
                            return false;
                        }
                    }
                    else
                    {
                        try
                        {
                            // float.Parse uses the invariant number format; the parsed
                            // value is written into the field's own BlueFloat.
                            vec = float.Parse(vec3[i], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                            Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入参数格式错误： " + vec3[i] + "，应为float类型，请检查！");
                            return false;
                        }
                        if (i == 0)
                        {
                            _x.Value = vec;
                        }
                        else if (i == 1)
                        {
                            _y.Value = vec;
                        }
                        else
                        {
                            _z.Value = vec;
                        }
                    }
                }
            }

            // Must name a BlueVector3 variable; a literal is refused because the result needs
            // somewhere to be written.
            if (para_array[4].StartsWith("*"))//匹配结果碰撞坐标点，BlueVar读取Vector3类型接收碰撞位置
            {
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    IBlueVar blueObj = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    if (blueObj.GetType() == typeof(BlueVector3))
                    {
                        _resultPosition = (BlueVector3)blueObj;
                    }
                    else
                    {
                        Debug.LogError("PRECISE_COLLISION|精确碰撞  响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是BlueVector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入参数格式错误，第5个参数应为BlueVector3类型，接收移动物体的初始碰撞位置，当前值为： " + para_array[4] + "，请检查！");
                return false;
            }

            // Optional lists of trigger IDs, separated by ASCII or full-width commas; every ID
            // found is combined into one delegate.
            if (para_array.Length > 5)                                 //碰撞成功触发的自定义触发类型是否正确
            {
                string[] actions = para_array[5].Split(new char[] { ',', '，' });
                for (int i = 0; i < actions.Length; i++)
                {
                    // A trigger that already has its event is attached now.
                    System.Action action = BlueCustomTriggerManager.GetTriggerEvent(base.ProjectName, actions[i]);
                    if (action != null)
                    {
                        _successTrigger += action;
                    }
                    else
                    {
                        // A known trigger whose event is not ready yet is attached later through
                        // SetSuccessAction; an unknown ID fails the whole parse.
                        if (BlueCustomTriggerManager.ContainsCustomTrigger(base.ProjectName, actions[i]))
                        {
                            BlueCustomTriggerManager.AddDelayAction(base.ProjectName, actions[i], SetSuccessAction);
                        }
                        else
                        {
                            Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入的自定义触发ID无法在系统中找到：" + actions[i] + "，请检查相关 CUSTOM|自定义 触发！");
                            return false;
                        }
                    }
                }
            }
            if (para_array.Length > 6)                                 //碰撞失败触发的自定义触发类型是否正确
            {
                string[] actions = para_array[6].Split(new char[] { ',', '，' });
                for (int i = 0; i < actions.Length; i++)
                {
                    System.Action action = BlueCustomTriggerManager.GetTriggerEvent(base.ProjectName, actions[i]);
                    if (action != null)
                    {
                        _failTrigger += action;
                    }
                    else
                    {
                        if (BlueCustomTriggerManager.ContainsCustomTrigger(base.ProjectName, actions[i]))
                        {
                            BlueCustomTriggerManager.AddDelayAction(base.ProjectName, actions[i], SetFailAction);
                        }
                        else
                        {
                            Debug.LogError("PRECISE_COLLISION|精确碰撞 响应传入的自定义触发ID无法在系统中找到：" + actions[i] + "，请检查相关 CUSTOM|自定义 触发！");
                            return false;
                        }
                    }
                }
            }

            // All parameters were resolved; the objects and triggers are now ready for
            // CollisionDetect.
            return true;
        }

        /// <summary>
        /// Callbacks for delayed triggers; each appends to the existing delegate rather than
        /// replacing it.
        /// </summary>
        private void SetSuccessAction(System.Action action)
        {
            _successTrigger += action;
        }
        private void SetFailAction(System.Action action)
        {
            _failTrigger += action;
        }

        /// <summary>
        /// World leaves the vector as given, Self uses the moving object's axes and SomeObject uses
        /// _refObj's axes.
        /// </summary>
        private enum ChooseMode
        {
            World,
            Self,
            SomeObject
        }
    }
}
