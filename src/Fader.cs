using UnityEngine;

/// <summary>
/// SetFade shows the object for positive amounts and hides it otherwise, then sets a black colour
/// whose alpha is the amount clamped to 0..1.
/// </summary>
public class Fader : MonoBehaviour
{
	private Material mat;

	private void Start()
	{
		mat = GetComponent<MeshRenderer>().material;
	}

	public void SetFade(float amount)
	{
		if (amount > 0f)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
		Color col = Color.black;
		col.a = Mathf.Clamp01(amount);
		// mat is assigned only in Start, so a call made before Start skips the colour.
		if (mat)
		{
			mat.SetColor("_LightColour0", col);
		}
	}
}
