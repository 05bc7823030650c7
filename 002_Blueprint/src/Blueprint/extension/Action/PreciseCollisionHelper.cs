/*
 * Finds where a moving object first touches the object this component sits on, by bisection along
 * its path. StartMove makes hidden copies of the target and the mover. It moves the real pair far
 * below the scene, puts the copy pair 2 units lower, and adds a PrecisePositionHelper to the copy
 * target. FixedMove pushes the mover one fixed step per frame until the first contact. After that,
 * contacts seen here and by the helper pull a left point (no contact) and a right point (contact)
 * toward each other. When they agree within tolerance, or the mover runs past the target, the
 * helper objects are destroyed and Result reports the outcome.
 */
using UnityEngine;
using System;
using System.Collections;


namespace Blueprint.extension.Action
{
    public class PreciseCollisionHelper : MonoBehaviour
    {
        /// <summary>
        /// Invoked once at the end. It gets true with the contact position in the target's original
        /// placement, or false with Vector3.zero. It may be null.
        /// </summary>
        public Action<bool, Vector3> Result;
        //碰撞次数
        int Counter = 0;
        //碰撞是否满足条件
        public bool _success;
        /// <summary>
        /// Keeps FixedMove stepping. It is cleared on the first real contact, and after that the
        /// mover changes position only by bisection jumps.
        /// </summary>
        bool _moveFlag = true;
        //移动物体transform
        Transform _moveTrans;
        //辅助物体tramsform
        Transform fake;
        /// <summary>
        /// Copy of this target stripped to physics components; it carries the copy mover and the
        /// PrecisePositionHelper, and is destroyed on success or failure.
        /// </summary>
        Transform cube_fake;
        [HideInInspector]
        public Vector3 touch_position;

        [HideInInspector]
        int count = 0;

        /// <summary>
        /// Helper added to cube_fake in StartMove; it turns the copy pair's contacts into calls
        /// back into this object.
        /// </summary>
        PrecisePositionHelper p_script;

        //左端点
        public Vector3 _leftPoint = Vector3.forward;
        //右端点
        public Vector3 _rightPoint = Vector3.right;

        //最大次数
        int LIMIT = 100;
        //碰撞精度下限
        float EPSILON = 0.000001f;
        //碰撞y轴精度下限
        float EPSILON2 = 0.00002f;
        //移动向量
        Vector3 _moveVec = Vector3.zero;
        /// <summary>
        /// True until the real mover first touches the target; while it is true, the helper ignores
        /// Enter events from the copy mover.
        /// </summary>
        [HideInInspector]
        public bool first_touch = true;
        /// <summary>
        /// World position of the target before StartMove moved it; Success and Fail put the target
        /// back here.
        /// </summary>
        Vector3 _oriPos = Vector3.zero;
        /// <summary>
        /// 自定义开始执行
        /// </summary>
        /// <param name="move_vec">移动偏移量</param>
        /// <param name="move_trans">移动物体</param>
        public void StartMove(Vector3 move_vec, Transform move_trans)
        {
            //克隆cube，作为依子物体
            cube_fake = Instantiate(this.transform, this.transform.position, this.transform.rotation);

            //隐藏辅助cube
            cube_fake.gameObject.GetComponent<MeshRenderer>().enabled = false;
           

            //删除mono
            Component[] cube_fake_coms = cube_fake.GetComponents<Component>();
            // Keeps only the Transform, rigidbodies and colliders, so the copy still collides but
            // runs no scripts, including its own copy of this component. Types are compared
            // exactly, so subclasses of the kept types are removed too.
            for (int i = 0; i < cube_fake_coms.Length; i++)
            {
                if (cube_fake_coms[i].GetType() == typeof(Transform))
                {
                    continue;
                }
                if (cube_fake_coms[i].GetType() == typeof(Rigidbody))
                {
                    continue;
                }
                if (cube_fake_coms[i].GetType() == typeof(Rigidbody2D))
                {
                    continue;
                }
                if (cube_fake_coms[i].GetType() == typeof(BoxCollider))
                {
                    continue;
                }
                if (cube_fake_coms[i].GetType() == typeof(MeshCollider))
                {
                    continue;
                }
                if (cube_fake_coms[i].GetType() == typeof(SphereCollider))
                {
                    continue;
                }
                if (cube_fake_coms[i].GetType() == typeof(CapsuleCollider))
                {
                    continue;
                }
                if (cube_fake_coms[i].GetType() == typeof(WheelCollider))
                {
                    continue;
                }
                if (cube_fake_coms[i].GetType() == typeof(TerrainCollider))
                {
                    continue;
                }
                if (cube_fake_coms[i].GetType() == typeof(BoxCollider2D))
                {
                    continue;
                }
                if (cube_fake_coms[i].GetType() == typeof(CircleCollider2D))
                {
                    continue;
                }
                if (cube_fake_coms[i].GetType() == typeof(EdgeCollider2D))
                {
                    continue;
                }
                if (cube_fake_coms[i].GetType() == typeof(PolygonCollider2D))
                {
                    continue;
                }
                Destroy(cube_fake_coms[i]);
            }


            //克隆1个移动物体
            fake = Instantiate(move_trans, move_trans.transform.position, move_trans.transform.rotation);
            // The copy mover is hidden and parented under the copy target, so it follows when the
            // copy target is moved below.
            fake.gameObject.GetComponent<MeshRenderer>().enabled = false;
            fake.parent = cube_fake;

            _moveTrans = move_trans;

            // Detached so that setting its world position below moves only this object and the
            // mover, which becomes its child on the next lines.
            this.transform.parent = null;
            //1.存储原有位置
            _oriPos = this.transform.position;
            //归为cube的子物体
            _moveTrans.parent = this.transform;

            //2.隐藏cube在零点
            this.transform.position = new Vector3(0, -100 - Mathf.Abs(this.transform.position.y), 0);

            //3.辅助物体也移动到零点（更新var）
            cube_fake.position = new Vector3(0, -Mathf.Abs(this.transform.position.y) - 2, 0);
            // With the target at y = 3, the real pair goes to (0, -103, 0) and the copy target to
            // (0, -105, 0). The copy pair is therefore always 2 units under the real pair,
            // matching the helper's offset. The helper's cube and fake are the real target and
            // mover; cube1 and fake1 are their copies.
            p_script = cube_fake.gameObject.AddComponent<PrecisePositionHelper>();
            p_script.cube = this.transform;
            p_script.cube1 = cube_fake;
            p_script.fake = _moveTrans;
            p_script.fake1 = fake;
            p_script.offset = new Vector3(0, -2, 0);
            // Back reference so the helper can call FinishCondition, RollbackPosition and Success
            // and read first_touch and touch_position.
            p_script.pc_script = this.transform.GetComponent<PreciseCollisionHelper>();
            first_touch = true;

            // The mover's start position is the first left end of the bisection.
            _leftPoint = _moveTrans.position;
            _moveVec = move_vec;

            // StartCoroutine runs FixedMove up to its first yield at once, so the first step
            // happens inside this call.
            StartCoroutine(FixedMove());
            
            _moveFlag = true;
        }


        /// <summary>
        /// 移动
        /// </summary>
        /// <returns></returns>
        IEnumerator FixedMove()
        {
            _leftPoint = _moveTrans.position;
            //碰撞次数/角度偏移量不满足条件则继续移动
            while (_moveFlag)
            {
                Counter++;
                // Fails only after LIMIT frames, and only once the angle between the step and the
                // mover-to-target vector exceeds 100 degrees, meaning the mover has passed the
                // target. Until then it keeps stepping.
                if ((Counter > LIMIT)&&StopCondition())
                {
                    //停止移动/报告失败
                    Fail();

                    yield break;
                }

                //直接来一次固定长度
                _moveTrans.Translate(_moveVec, Space.World);
                // The copy mover tracks the real one 2 units lower, so both pairs overlap at the
                // same relative spot.
                fake.position = _moveTrans.position + new Vector3(0, -2, 0);
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// 停止条件：在移动过程中，中心点<->移动物体和<->移动向量 角度偏移量
        /// </summary>
        /// <returns></returns>
        private bool StopCondition()
        {
            // Example: stepping along +x toward a target at x = 5. At x = 3 the vector (2,0,0) is
            // at 0 degrees to the step. At x = 7 the vector (-2,0,0) is at 180 degrees, so the
            // condition is true.
            if (Vector3.Angle(_moveVec, this.transform.position-this._moveTrans.position) > 100)
            {
                return true;
            }
            return false;
        }





        /// <summary>
        /// Each contact of the real mover means its current spot touches the target. That spot
        /// becomes the right end, and the mover jumps to the midpoint.
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            if ((collision.transform == _moveTrans)&& !_success)
            {
                // The first contact stops the fixed stepping and records touch_position, which the
                // helper later uses to put the copy mover back into contact.
                if (first_touch)
                {
                    _rightPoint = _moveTrans.position;
                    touch_position = _moveTrans.position;
                    first_touch = false;
                    _moveFlag = false;
                    // The left end is still the start position here, so this passes only when
                    // contact happens within tolerance of where the mover started.
                    if (FinishCondition())
                    {
                        Success();
                        _success = true;
                        return;
                    }
                    else
                    {
                        count++;
                        _rightPoint = _moveTrans.position;
                        // Example: left (0,0,0) and right (1,0,0) put the mover at (0.5,0,0).
                        _moveTrans.position = (_leftPoint + _rightPoint) / 2;
                        return;
                    }
                }
                if (FinishCondition())
                {
                    // The mover ends on the right end, the nearest spot known to touch.
                    _moveTrans.position = _rightPoint;
                    Success();
                    _success = true;
                    return;
                }
                count++;
                _rightPoint = _moveTrans.position;
                _moveTrans.position = (_leftPoint + _rightPoint) / 2;
            }
        }

        /// <summary>
        /// The helper calls this with the copy pair's verdict on the current midpoint. With "stay"
        /// (still touching), that midpoint becomes the right end; with "exit" (no contact), it
        /// becomes the left end. Either way the mover jumps to the new midpoint. Example on x: left
        /// 0, right 1, mover 0.5. Stay gives right 0.5 and mover 0.25; then exit gives left 0.25
        /// and mover 0.375.
        /// </summary>
        public void RollbackPosition(string type)
        {
            if (type == "enter")
            {
                
            }
            else if (type == "stay")
            {
                _rightPoint = (_leftPoint + _rightPoint) / 2;
                _moveTrans.position = (_leftPoint + _rightPoint) / 2;
            }else if (type == "exit")
            {
                _leftPoint = (_leftPoint + _rightPoint) / 2;
                _moveTrans.position = (_leftPoint + _rightPoint) / 2;
            }
        }

        /// <summary>
        /// True once the ends agree within 0.000001 on x and z and 0.00002 on y. Each halving cuts
        /// the gap in half, so a 1-unit gap needs about 20 halvings to pass the x/z bound.
        /// </summary>
        public bool FinishCondition()
        {
            if ((Math.Abs(_leftPoint.x - _rightPoint.x) < EPSILON) &&
                 (Math.Abs(_leftPoint.y - _rightPoint.y) < EPSILON2) &&
                 (Math.Abs(_leftPoint.z - _rightPoint.z) < EPSILON))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so the lines after it still run in this
        /// call.
        /// </summary>
        void Fail()
        {
            this.transform.position = _oriPos;
            Destroy(cube_fake.gameObject);
            Destroy(this.transform.gameObject);
            this.StopAllCoroutines();
            if (Result != null)
            {
                Result(false, Vector3.zero);
            }
            Debug.Log("精确碰撞检测失败!");
        }

        public void Success()
        {
            // The target moves back before Result reads the mover's position, and the mover moves
            // with it as a child. So the reported point is in the original scene, not 100 units
            // down.
            this.transform.position = _oriPos;
            Destroy(cube_fake.gameObject);
            Destroy(this.transform.gameObject);
            // Ends FixedMove if it is still stepping.
            this.StopAllCoroutines();
            if (Result != null)
            {
                Result(true, _moveTrans.position);
            }
            Debug.Log("精确碰撞检测成功!");
        }

        private bool check_two_v3(Vector3 v1,Vector3 v2)
        {
            if (v1.x == v2.x&&v1.y == v2.y&&v1.z == v2.z)
            {
                return true;
            }
            return false;
        }

    }
}
