/*
 * Follows _parent on X and Z, snapped to a 10-unit grid, and keeps its own height.
 */
using UnityEngine;

public class CopyXZ : MonoBehaviour
{
	public Transform _parent;

	private Vector3 _scale;

	private void Start()
	{
		_scale = transform.localScale;
	}

	private void Update()
	{
		Vector3 position = _parent.position;
		position.y = transform.position.y;
		// Example: x 14 rounds to 10 and x 16 rounds to 20.
		position.x = 10f * Mathf.Round(position.x / 10f);
		position.z = 10f * Mathf.Round(position.z / 10f);
		transform.position = position;
	}
}
