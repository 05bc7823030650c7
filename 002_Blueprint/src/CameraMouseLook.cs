/*
 * Rotates the object while _enableRotate is set and the right mouse button is held. In the
 * combined mode, yaw adds to the current local Y angle. Pitch accumulates in rotationY, clamped
 * between minimumY and maximumY.
 */
using UnityEngine;

public class CameraMouseLook : MonoBehaviour
{   
    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
    public RotationAxes axes = RotationAxes.MouseXAndY;
    public float sensitivityX = 15F;
    public float sensitivityY = 15F;
    
    public float minimumX = -360F;
    public float maximumX = 360F;
    
    public float minimumY = -60F;
    public float maximumY = 60F;
    
    /// <summary>
    /// Pitch is kept here because localEulerAngles.x reads back in 0–360, which could not be
    /// clamped against negative limits.
    /// </summary>
    float rotationY = 0F;
	public bool _enableRotate = false;
    
    void Update ()
    {
		if (_enableRotate && Input.GetMouseButton(1))
        {
            if (axes == RotationAxes.MouseXAndY)
            {
                float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
                
                rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
                rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
                
                // Pitch is negated so that moving the mouse up tilts the view up.
                transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
            }
            else if (axes == RotationAxes.MouseX)
            {
                transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
            }
            else
            {
                rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
                rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
                
                transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
            }
        }		
    }
    
    void Start ()
    {       
        // Freezing the rigidbody's rotation stops physics from turning the object against the
        // mouse-driven angles.
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
    }
}
