/*
 * Walk-through of the scene (on "_Sketch/Fakeman", whose child Scene_Camera is its eyes): while
 * enabled, the Horizontal and Vertical axes (arrow keys, WASD) walk the body on the ground, and the
 * right mouse button turns the body (yaw) and the camera (pitch).
 */
using UnityEngine;

public class CharactorMove : MonoBehaviour
{
    public float moveSpeed = 2f;
    public float rotateSpeed = 5f;
    public float minPitch = -60f;
    public float maxPitch = 60f;

    private Transform eye;

    void Start()
    {
        eye = transform.Find("Scene_Camera");
    }

    void Update()
    {
        Vector3 forward = transform.forward;
        forward.y = 0;
        Vector3 move = forward.normalized * Input.GetAxis("Vertical") + transform.right * Input.GetAxis("Horizontal");
        transform.position += move * moveSpeed * Time.deltaTime;
        if (Input.GetMouseButton(1))
        {
            transform.Rotate(0, Input.GetAxis("Mouse X") * rotateSpeed, 0, Space.World);
            if (eye != null)
            {
                float pitch = Mathf.Clamp(Mathf.DeltaAngle(0, eye.localEulerAngles.x - Input.GetAxis("Mouse Y") * rotateSpeed), minPitch, maxPitch);
                eye.localEulerAngles = new Vector3(pitch, eye.localEulerAngles.y, eye.localEulerAngles.z);
            }
        }
    }
}
