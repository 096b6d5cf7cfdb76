/*
 * Grows a flare mesh while it has a clear line to the main camera and shrinks it when it is
 * blocked, hiding the renderer once it is nearly gone.
 */
using UnityEngine;

public class CamFlare : MonoBehaviour
{
	private MeshRenderer _meshRenderer;

	private Vector3 _origScale = Vector3.one;

	private float scaleFacter;

	private float flashSpeed = 5f;

	private void Start()
	{
		_meshRenderer = GetComponent<MeshRenderer>();
		_origScale = transform.localScale;
	}

	private void Update()
	{
		Vector3 toCamera = Camera.main.transform.position - transform.position;
		// The mask excludes the Player layer, so that layer never blocks the flare.
		int mask = ~(1 << LayerMask.NameToLayer("Player"));
		bool visible = !Physics.Raycast(transform.position, toCamera.normalized, toCamera.magnitude, mask);
		Vector3 facing = toCamera;
		// With a parent, the flare also hides when the camera is behind the parent's forward;
		// without one the dot product is the squared distance, which is never negative.
		if (transform.parent != null)
		{
			facing = transform.parent.forward;
		}
		if (Vector3.Dot(facing, toCamera) < 0f)
		{
			visible = false;
		}
		if (visible)
		{
			// At flashSpeed 5, a full fade in or out takes 0.2 seconds.
			scaleFacter += Time.deltaTime * flashSpeed;
			_meshRenderer.enabled = true;
		}
		else
		{
			scaleFacter -= Time.deltaTime * flashSpeed;
			if (scaleFacter < 0.1f)
			{
				_meshRenderer.enabled = false;
			}
		}
		scaleFacter = Mathf.Clamp01(scaleFacter);
		transform.localScale = _origScale * scaleFacter;
	}
}
