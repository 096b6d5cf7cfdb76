/*
 * A selectable menu entry: a selector calls Select, DeSelect and Activate, and the selected entry
 * pulses in size. Activate unpauses the game and asks FrontendManager to fade to the entry's
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuItemButton : MonoBehaviour
{
	public string sceneToLoad;
	public bool useCurrentScene;
	public bool usePrevScene = false;

	protected bool _selected = false;
	Vector3 OrigScale = Vector3.one;
	public bool Usable = true;

	public bool UseAltSceneIfNeeded = false;
	public string AltScene;

	// Start is called before the first frame update
	void Start()
	{
		Setup();
	}

	public void Setup()
	{
		OrigScale = transform.localScale;

		// AltScene replaces the target while no camera mode has been chosen (-1).
		if (UseAltSceneIfNeeded)
		{
			if (FollowCam._DefaultcamMode == -1)
			{
				sceneToLoad = AltScene;
			}
		}
	}

	void LateUpdate()
	{
		Flash();
	}

	public void Flash()
	{
		if (_selected)
		{
			// Pulses between 1.05 and 1.45 times the original scale.
			this.transform.localScale = OrigScale * (1.25f + Mathf.Sin(Time.time*5.0f) * 0.2f);
		}
	}

	public virtual void Activate()
	{
		if (!Usable)
		{
			return;
		}

		if (useCurrentScene)
		{
			sceneToLoad = SceneManager.GetActiveScene().name;
		}
		// Checked last, so the previous scene wins over the current one when both flags are set.
		if (usePrevScene)
		{
			sceneToLoad = FrontendManager.GetLastLevel();
		}

		
		PauseMenu pause = GameObject.FindObjectOfType<PauseMenu>();
		if (pause)
		{
			pause.UnPause();
		}

		FrontendManager fem = GameObject.FindObjectOfType<FrontendManager>();
		fem.LoadLevel(sceneToLoad);
	}

	public void Select()
	{
		this.transform.localScale = OrigScale * 1.25f;
		_selected = true;
	}

	public void DeSelect()
	{
		this.transform.localScale = OrigScale;
		_selected = false;
	}
}
