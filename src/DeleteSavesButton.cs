using UnityEngine;

/// <summary>
/// A menu button that, when Usable, deletes all PlayerPrefs, resets the GameManager save data,
/// saves, and loads sceneToLoad.
/// </summary>
public class DeleteSavesButton : MenuItemButton
{
	private void Start()
	{
		Setup();
	}

	private void LateUpdate()
	{
		Flash();
	}

	public override void Activate()
	{
		if (Usable)
		{
			PlayerPrefs.DeleteAll();
			GameManager.ResetSaveGameData();
			PlayerPrefs.Save();
			Object.FindObjectOfType<FrontendManager>().LoadLevel(sceneToLoad);
		}
	}
}
