/*
 * Fades the _LightColour0 alpha on a renderer, rising at 1 per second while shown and falling at 3
 * per second while hidden. The renderer is switched off at zero, and the arrow starts shown.
 */
using UnityEngine;

public class HUDArrow : MonoBehaviour
{
	float CurrentFade;
	bool _Active = false;
	MeshRenderer _renderer;

	float _SpeedOff = 3.0f;
	float _SpeedOn = 1.0f;

	// Start is called before the first frame update
	void Start()
    {
		_renderer = GetComponent<MeshRenderer>();
		Show();
	}

	public void Show()
	{
		_Active = true;
	}
	public void Hide()
	{
		_Active = false;
	}

	// Update is called once per frame
	void Update()
    {
		if (_Active)
		{
			CurrentFade += Time.deltaTime * _SpeedOn;
		}
		else
		{
			CurrentFade -= Time.deltaTime * _SpeedOff;
		}

		if (CurrentFade <= 0.0f)
		{
			_renderer.enabled = false;
		}
		else
		{
			_renderer.enabled = true;
			Color col = Color.black;
			col.a = CurrentFade;
			_renderer.material.SetColor("_LightColour0", col);
		}

		// Clamped after use, so the next frame starts between 0 and 1.
		CurrentFade = Mathf.Clamp01 (CurrentFade);
	}
}
