/*
 * Rocks the object about world up by up to bounceAngle degrees either way, following a sine of
 * game time.
 */
using UnityEngine;

public class AutoBounce : MonoBehaviour
{
	public float bounceAngle = 30f;

	public float speed = 1f;

	private void Start()
	{
	}

	private void Update()
	{
		float angle = bounceAngle * Mathf.Sin(speed * Time.time);
		transform.rotation = Quaternion.AngleAxis(angle, Vector3.up);
	}
}
