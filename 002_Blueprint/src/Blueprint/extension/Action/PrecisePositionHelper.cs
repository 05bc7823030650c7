/*
 * Sits on the copy target and judges each bisection midpoint from the copy mover's contacts,
 * keeping the copy mover offset below the real one. Stay and exit events become RollbackPosition
 * calls on the PreciseCollisionHelper, and every stay first checks the finish condition.
 */
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class PrecisePositionHelper : MonoBehaviour
    {
        public Transform cube;
        public Transform cube1;
        public Transform fake;
        public Transform fake1;
        public PreciseCollisionHelper pc_script;
        public Vector3 offset;
        void Start()
        {

        }

        void Update()
        {

        }

        private void OnCollisionEnter(Collision collision)
        {
            // Before the first real contact, the copy only rides along with the real mover. After
            // it, each new contact moves the copy onto the real mover's current midpoint.
            if ((collision.transform == fake1)&& !pc_script.first_touch)
            {
                fake1.position = fake.position + offset;
            }
        }

        private void OnCollisionStay(Collision collision)
        {
            if (collision.transform == fake1)
            {
                if (pc_script.FinishCondition())
                {
                    pc_script.Success();
                    pc_script._success = true;
                    return;
                }
                // A stay only counts once the copy sits exactly on the real mover's current spot.
                // Otherwise the copy is moved there and judged in a later physics step.
                if (check_two_v3(fake.position + offset, fake1.position) == false)
                {
                    fake1.position = fake.position + offset;
                    return;
                }
                pc_script.RollbackPosition("stay");
            }
        }

        private void OnCollisionExit(Collision collision)
        {
            if (collision.transform == fake1)
            {
                pc_script.RollbackPosition("exit");
                // Puts the copy back at the first-contact spot, a place known to touch. The Enter
                // handler then moves it onto the new midpoint.
                fake1.position = pc_script.touch_position+offset;
            }
        }

        private bool check_two_v3(Vector3 v1, Vector3 v2)
        {
            if (v1.x == v2.x && v1.y == v2.y && v1.z == v2.z)
            {
                return true;
            }
            return false;
        }
    }
}
