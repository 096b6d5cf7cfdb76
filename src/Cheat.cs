/*
 * Watches horizontal stick flicks and, after a set sequence, plays the collect sound and calls
 * GameManager.UnlockAll.
 */
using UnityEngine;

public class Cheat : MonoBehaviour
{
	private int state;

	private bool wasNeutral = true;

	private void Start()
	{
	}

	private bool stickLeft()
	{
		return Input.GetAxis("Horizontal") < -0.15f;
	}

	private bool stickRight()
	{
		return Input.GetAxis("Horizontal") > 0.15f;
	}

	private bool stickNeutral()
	{
		return !stickLeft() && !stickRight();
	}

	private void Update()
	{
		// Only a move out of neutral counts, so holding the stick to one side registers as a
		// single flick.
		if (stickNeutral())
		{
			wasNeutral = true;
			return;
		}
		if (!wasNeutral)
		{
			return;
		}
		wasNeutral = false;
		Debug.Log("state:" + state);
		// The accepted order is L R L L R R L L L R R R. In states 1 to 11 a flick the wrong way
		// resets to 0, while in state 0 a right flick does nothing.
		switch (state)
		{
		case 0:
			if (stickLeft())
			{
				state = 1;
			}
			break;
		case 1:
			if (stickRight())
			{
				state = 2;
			}
			else if (stickLeft())
			{
				state = 0;
			}
			break;
		case 2:
			if (stickLeft())
			{
				state = 3;
			}
			else if (stickRight())
			{
				state = 0;
			}
			break;
		case 3:
			if (stickLeft())
			{
				state = 4;
			}
			else if (stickRight())
			{
				state = 0;
			}
			break;
		case 4:
			if (stickRight())
			{
				state = 5;
			}
			else if (stickLeft())
			{
				state = 0;
			}
			break;
		case 5:
			if (stickRight())
			{
				state = 6;
			}
			else if (stickLeft())
			{
				state = 0;
			}
			break;
		case 6:
			if (stickLeft())
			{
				state = 7;
			}
			else if (stickRight())
			{
				state = 0;
			}
			break;
		case 7:
			if (stickLeft())
			{
				state = 8;
			}
			else if (stickRight())
			{
				state = 0;
			}
			break;
		case 8:
			if (stickLeft())
			{
				state = 9;
			}
			else if (stickRight())
			{
				state = 0;
			}
			break;
		case 9:
			if (stickRight())
			{
				state = 10;
			}
			else if (stickLeft())
			{
				state = 0;
			}
			break;
		case 10:
			if (stickRight())
			{
				state = 11;
			}
			else if (stickLeft())
			{
				state = 0;
			}
			break;
		case 11:
			if (stickRight())
			{
				state = 12;
			}
			else if (stickLeft())
			{
				state = 0;
			}
			break;
		// State 12 acts on the next flick in either direction, so a thirteenth flick is needed to
		// trigger the unlock.
		case 12:
			state = 0;
			Object.FindObjectOfType<SoundEffectManager>().PlayOneShot(SoundEffectManager.eSoundEffect.Collect);
			GameManager.UnlockAll();
			break;
		}
	}
}
