/*
 * A menu entry that only unpauses; no scene is loaded.
 */
using UnityEngine;

public class MenuItemResume : MenuItemButton
{
	public override void Activate()
	{
		PauseMenu pause = GameObject.FindObjectOfType<PauseMenu>();
		pause.UnPause();
	}
}
