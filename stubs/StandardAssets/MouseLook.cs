// Replaces the Standard Assets MouseLook script (with this game's zoom methods): turns its
// transform with the mouse, Mouse X about the up axis and Mouse Y about the right axis.
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }

    public RotationAxes axes = RotationAxes.MouseXAndY;
    public float sensitivityX = 15f;
    public float sensitivityY = 15f;
    public float minimumX = -360f;
    public float maximumX = 360f;
    public float minimumY = -60f;
    public float maximumY = 60f;

    private float zoomModifier = 1f;

    // Turns from the transform's current angles, so other scripts may also set its rotation.
    void Update()
    {
        Vector3 angles = transform.localEulerAngles;
        float yaw = Signed(angles.y);
        float pitch = -Signed(angles.x);
        if (axes != RotationAxes.MouseY)
        {
            yaw += Input.GetAxis("Mouse X") * sensitivityX * zoomModifier;
            if (maximumX - minimumX < 360f)
            {
                yaw = Mathf.Clamp(yaw, minimumX, maximumX);
            }
        }
        if (axes != RotationAxes.MouseX)
        {
            pitch = Mathf.Clamp(pitch + Input.GetAxis("Mouse Y") * sensitivityY * zoomModifier, minimumY, maximumY);
        }
        transform.localRotation = Quaternion.Euler(-pitch, yaw, angles.z);
    }

    // While zoomed in, the mouse turns the view by sensitivity x modifier.
    public void SetZoomOn(float sensitivityModifier)
    {
        zoomModifier = sensitivityModifier;
    }

    public void SetZoomOff()
    {
        zoomModifier = 1f;
    }

    private static float Signed(float angle)
    {
        return angle > 180f ? angle - 360f : angle;
    }
}
