// Stand-in for the Oculus overlays that the camera rig carries: the volume display and the platform
// menu, plain behaviours with nothing to show here. Not Oculus code.
using UnityEngine;

public class OVRVolumeControl : MonoBehaviour
{
}

public class OVRPlatformMenu : MonoBehaviour
{
}
