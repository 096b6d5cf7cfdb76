/*
 * Plays one of five assigned AudioSources, chosen by enum value. Calling Play on a source that is
 * already playing restarts it, so repeated calls for the same effect cut each other off instead of
 * overlapping.
 */
using UnityEngine;

public class SoundEffectManager : MonoBehaviour
{
    public AudioSource _Collect;
    public AudioSource _Crash;
    public AudioSource _Select;
    public AudioSource _Back;
    public AudioSource _Accept;

    public enum eSoundEffect
    {
        Collect,
        Crash,
        Select,
        Back,
        Accept
    }

	// Use this for initialization
	void Start ()
    {
	}
	
    public void PlayOneShot(eSoundEffect effect)
    {
        // An enum value outside the five cases plays nothing.
        switch(effect)
        {
            case eSoundEffect.Collect:
                {
                    _Collect.Play();
                }
                break;

            case eSoundEffect.Crash:
                {
                    _Crash.Play();
                }
                break;

            case eSoundEffect.Select:
                {
                    _Select.Play();
                }
                break;

            case eSoundEffect.Back:
                {
                    _Back.Play();
                }
                break;

            case eSoundEffect.Accept:
                {
                    _Accept.Play();
                }
                break;
        }
    }

	// Update is called once per frame
	void Update ()
    {
	}
}
