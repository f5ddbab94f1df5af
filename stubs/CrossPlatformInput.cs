// Stand-in for the engine's standard-assets input plug-in (UnityStandardAssets.CrossPlatformInput):
// the types that characterController declares fields of. None of their members is called.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public class VirtualAxis
        {
        }
    }

    public class Joystick : MonoBehaviour
    {
    }
}
