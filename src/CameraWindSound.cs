/*
 * Sets the wind volume from the camera's own speed, and pauses the sound while time is nearly
 * stopped.
 */
using UnityEngine;

public class CameraWindSound : MonoBehaviour
{
	private AudioSource _sound;

	private Vector3 PrevPos;

	private void Start()
	{
		_sound = GetComponent<AudioSource>();
		PrevPos = transform.position;
	}

	private void Update()
	{
		if (Time.timeScale < 0.1f)
		{
			if (_sound.isPlaying)
			{
				_sound.Pause();
			}
			return;
		}
		if (!_sound.isPlaying)
		{
			_sound.UnPause();
		}
		Vector3 velocity = transform.position - PrevPos;
		velocity /= Time.deltaTime;
		// Each frame the volume eases 10% toward speed / 100, so 50 units/s aims at 0.5.
		_sound.volume = Mathf.Lerp(_sound.volume, velocity.magnitude * 0.01f, 0.1f);
		PrevPos = transform.position;
	}
}
