/*
 * Moves ObjectToMove along a loop made of this object's children, which serve as waypoints in
 * child order. Each physics step it steers toward the next child on the horizontal plane and
 * advances. It holds the object at its starting height.
 */
using UnityEngine;

public class SplineFollower : MonoBehaviour
{
    int nextNode;
    public Transform ObjectToMove;
    public float speed = 1.0f;

    float yheight;
    public bool EndLevelOnSplineLoop;

	// Use this for initialization
	void Start ()
    {
        yheight = ObjectToMove.position.y;
	}
	
	// Update is called once per frame
	void FixedUpdate ()
    {
        Vector3 direction = transform.GetChild(nextNode).position - ObjectToMove.position;
        direction.y = 0;

        // Once within 5 units horizontally, the next child becomes the target. Wrapping back to
        // child 0 ends the level if EndLevelOnSplineLoop is set, and does so on every wrap.
        if (direction.magnitude < 5.0f)
        {
            nextNode++;

            if(nextNode >= transform.childCount)
            {
                if (EndLevelOnSplineLoop)
                {
                    GameManager _manager = FindObjectOfType<GameManager>();

                    _manager.EventComplete(1.0f);
                }
            }

            nextNode %= transform.childCount;
        }
      
        // direction was measured before the index advanced, so on this step the object still turns
        // toward the waypoint it just reached.
        Quaternion q = Quaternion.LookRotation(direction.normalized);

        // Scaling by fixedDeltaTime*60 keeps the turn rate per second steady. At a 0.02 s step,
        // each step moves 0.02*0.02*60 = 0.024 of the way toward the target rotation.
        ObjectToMove.rotation = Quaternion.Lerp(ObjectToMove.rotation, q, 0.02f
                                                            *Time.fixedDeltaTime*60.0f);

        Vector3 position = ObjectToMove.position + (ObjectToMove.forward * speed 
                                                            *Time.fixedDeltaTime*60.0f);

        position.y = yheight;

        ObjectToMove.position = position;
        
    }

    
    /// <summary>
    /// Draws the waypoints as a closed yellow loop, with the last child joined back to the first.
    /// </summary>
    void OnDrawGizmos()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);

            int next = (i + 1) % transform.childCount;
            Transform nt = transform.GetChild(next);

            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(t.position, nt.position);
        }
    }
}
