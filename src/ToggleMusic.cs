/*
 * A menu button that switches the shared music flag between 0 and 1 and stops or resumes the
 * MusicPlayer to match.
 */
using UnityEngine;

public class ToggleMusic : MenuItemButton
{
	// Use this for initialization
	void Start ()
    {
        Setup();
	}

    void LateUpdate()
    {
        Flash();
    }

    public override void Activate()
    {
        //Not useable
        if(!Usable)
        {
            return;
        }

        // The value 1 becomes 0, which stops the player; 0 becomes 1, which plays it only if it is
        // stopped.
        GameManager._Music = (GameManager._Music + 1) % 2;

        MusicPlayer _player = FindObjectOfType<MusicPlayer>();

        if(GameManager._Music == 0)
        {
            _player.Stop();
        }
        else
        {
            _player.PlayIfStopped();
        }
    }
}
