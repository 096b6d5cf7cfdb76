using UnityEngine;

/// <summary>
/// Spins about the axis; the angle grows without bound and is set in local space.
/// </summary>
public class AutoRotate : MonoBehaviour 
{
	float angle = 0;
	public float speed = 1;
	
	public Vector3 axis = new Vector3(1,0,0);
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		// In FixedUpdate, deltaTime is the fixed step.
		angle += speed * Time.deltaTime;
		transform.localRotation = Quaternion.Euler(axis*angle);
		
	}
}
