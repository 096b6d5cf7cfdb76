using UnityEngine;

/// <summary>
/// Marks the point where the first-person camera is placed each frame.
/// </summary>
public class HeadPosMarker : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
