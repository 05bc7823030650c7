/*
 * Free camera of the sketch (on "_Sketch/Main Camera" and the FocusCamera): while enabled, the right
 * mouse button turns it (yaw and pitch, kept in the static rotate_delta_x and rotate_delta_y, which
 * CameraObserver seeds when it hands the view from one camera to another), the middle button pans it
 * and the wheel moves it along its view.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    /// <summary>
    /// 偏航角（绕Y轴）
    /// </summary>
    public static float rotate_delta_x = 0;
    /// <summary>
    /// 俯仰角（绕X轴）
    /// </summary>
    public static float rotate_delta_y = 0;

    public float rotateSpeed = 5f;
    public float moveSpeed = 0.1f;
    public float zoomSpeed = 2f;
    public float minPitch = -89f;
    public float maxPitch = 89f;

    void Update()
    {
        if (Input.GetMouseButton(1))
        {
            rotate_delta_x += Input.GetAxis("Mouse X") * rotateSpeed;
            // 欧拉角读回为0~360，限位前换到-180~180
            rotate_delta_y = Mathf.Clamp(Mathf.DeltaAngle(0, rotate_delta_y - Input.GetAxis("Mouse Y") * rotateSpeed), minPitch, maxPitch);
            transform.eulerAngles = new Vector3(rotate_delta_y, rotate_delta_x, 0);
        }
        if (Input.GetMouseButton(2))
        {
            transform.Translate(-Input.GetAxis("Mouse X") * moveSpeed, -Input.GetAxis("Mouse Y") * moveSpeed, 0, Space.Self);
        }
        float wheel = Input.GetAxis("Mouse ScrollWheel");
        if (wheel != 0)
        {
            transform.Translate(0, 0, wheel * zoomSpeed, Space.Self);
        }
    }
}
