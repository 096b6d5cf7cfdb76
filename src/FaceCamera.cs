/*
 * Turns the object to look along the line from the main camera when it is enabled, and again every
 * frame while RTUpdate is set.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour
{
	public bool RTUpdate;

	private void OnEnable()
	{
		Vector3 fromCamera = transform.position - Camera.main.transform.position;
		// The object's forward points away from the camera, with world up as up.
		transform.rotation = Quaternion.LookRotation(fromCamera.normalized, Vector3.up);
	}

	private void Update()
	{
		if (RTUpdate)
		{
			Vector3 fromCamera = transform.position - Camera.main.transform.position;
			transform.rotation = Quaternion.LookRotation(fromCamera.normalized, Vector3.up);
		}
	}
}
