// Stand-in for the third-person orbit camera script (ThirdPersonOrbitCam).
// A root camera object that keeps itself at the player's place plus aimCamOffset, in its own turn;
// the look axes "Mouse X" and "Mouse Y" turn it at horizontalAimingSpeed and verticalAimingSpeed
// degrees a second, its pitch held within 60 degrees up or down.
using UnityEngine;

public class ThirdPersonOrbitCam : MonoBehaviour
{
    public Transform player;
    public float horizontalAimingSpeed;
    public float verticalAimingSpeed;
    public Vector3 aimCamOffset;
    private float _yaw, _pitch;

    private void LateUpdate()
    {
        _yaw += Input.GetAxis("Mouse X") * horizontalAimingSpeed * Time.deltaTime;
        _pitch = Mathf.Clamp(_pitch + Input.GetAxis("Mouse Y") * verticalAimingSpeed * Time.deltaTime, -60f, 60f);
        transform.rotation = Quaternion.Euler(-_pitch, _yaw, 0f);
        transform.position = player.position + transform.rotation * aimCamOffset;
    }
}
