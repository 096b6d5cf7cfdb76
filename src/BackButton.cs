/*
 * When Fire2 is pressed, plays the back sound and asks the FrontendManager to load the scene named
 * in PrevScreen.
 */
using UnityEngine;

public class BackButton : MonoBehaviour
{
	public string PrevScreen;

	private void Start()
	{
	}

	private void Update()
	{
		if (Input.GetButtonDown("Fire2"))
		{
			Object.FindObjectOfType<SoundEffectManager>().PlayOneShot(SoundEffectManager.eSoundEffect.Back);
			Object.FindObjectOfType<FrontendManager>().LoadLevel(PrevScreen);
		}
	}
}
