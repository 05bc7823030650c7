/*
 * Turns its own object while the middle mouse button is held, by mouse movement scaled by
 * sensitivity and frame time. The axes setting picks yaw, pitch or both. Pitch is kept in
 * rotationY, clamped between minimumY and maximumY, and written back as a negated x angle.
 */
using UnityEngine;

namespace Blueprint.extension.Factory
{
    public class SceneWanderingRotate : MonoBehaviour
    {
        public enum RotationAxes
        {
            MouseXAndY = 0,
            MouseX = 1,
            MouseY = 2
        }

        public RotationAxes axes;

        private float rotationY;

        public float sensitivityX = 100.0F;
        public float sensitivityY = 100.0F;

        public float minimumX = -360.0F;
        public float maximumX = 360.0F;

        public float minimumY = -60.0F;
        public float maximumY = 60.0F;

        private bool _enableRotate = true;

        void Start()
        {
            // Freezes physics rotation so that only this script turns the object.
            if (gameObject.GetComponent<Rigidbody>() != null)
            {
                gameObject.GetComponent<Rigidbody>().freezeRotation = true;
            }
        }

        void Update()
        {
            if (_enableRotate)
            {
                if (Input.GetMouseButton(2))
                {
                    if (axes == RotationAxes.MouseXAndY)
                    {
                        float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX * Time.deltaTime;

                        // rotationY starts at 0 whatever the starting pitch. Each write sets x
                        // from it and z to 0, so pitch from other sources, such as the Z and X
                        // keys, is replaced once the button is held.
                        rotationY += Input.GetAxis("Mouse Y") * sensitivityY * Time.deltaTime;
                        rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                        transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
                    }
                    else if (axes == RotationAxes.MouseX)
                    {
                        transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX * Time.deltaTime, 0);
                    }
                    else
                    {
                        rotationY += Input.GetAxis("Mouse Y") * sensitivityY * Time.deltaTime;
                        rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                        transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
                    }                   
                }                   
            }
           
        }
    }

}
