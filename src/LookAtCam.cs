using UnityEngine;

public class LookAtCam : MonoBehaviour
{
	public Transform _target;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		Vector3 diff = (_target.position - transform.position);
		// Target at the same position gives a zero direction.
		transform.rotation = Quaternion.LookRotation(diff.normalized);
	}
}
