/*
 * Base for vehicles; EnableMinDistance is 5 unless a subclass overrides it.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour
{
    public virtual float EnableMinDistance()
    {
        return 5.0f;
    }
}
