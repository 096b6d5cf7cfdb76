using UnityEngine;

/// <summary>
/// Marks the head model that the first-person camera hides and the chase camera shows.
/// </summary>
public class HeadModelSwapper : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
