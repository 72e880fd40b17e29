// Stand-in for the third-person orbit camera script (ThirdPersonOrbitCam).
// It holds only what src/ calls: the aiming speeds and the aim camera offset.
using UnityEngine;

public class ThirdPersonOrbitCam : MonoBehaviour
{
    public float horizontalAimingSpeed;
    public float verticalAimingSpeed;
    public Vector3 aimCamOffset;
}
