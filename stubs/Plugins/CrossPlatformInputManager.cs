// Stand-in for Unity Standard Assets' CrossPlatformInputManager.
// It holds only what src/ calls: GetAxis, read straight from UnityEngine.Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name)
        {
            return Input.GetAxis(name);
        }
    }
}
