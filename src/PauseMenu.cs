/*
 * Toggles a pause on the Menu button while the GameManager reports in-game: pausing stops time,
 * shows _screen and parks the parent camera at FinishCamLocation every LateUpdate; unpausing
 * restores time and the parent's saved pose.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour 
{
	public GameObject _screen;
	
	FinishCamLocation CamLocation;
	
	GameManager _manager;
	
	bool _paused = false;
	
	Quaternion _PrevCamRot; 
	Vector3 _PrevCamPos;
	// Use this for initialization
	void Start () 
	{
		_manager = FindObjectOfType<GameManager>();
		CamLocation = FindObjectOfType<FinishCamLocation>();
	}
	
	public void UnPause()
	{
		if (_paused)
			TogglePause();
	}
	
	void LateUpdate()
	{
		if (Input.GetButtonDown("Menu") && _manager.IsInGame())
			TogglePause();
		
		if (_paused)
		{
			transform.parent.position = CamLocation.transform.position;
			transform.parent.rotation = CamLocation.transform.rotation;
		}
	}
	
	void TogglePause()
	{			
		_paused = !_paused;
		
		if (_paused)
		{
			_PrevCamPos = transform.parent.position;
			_PrevCamRot = transform.parent.rotation;
			Time.timeScale = 0;
			_screen.SetActive(true);
		}
		else
		{
			Time.timeScale = 1;
			_screen.SetActive(false);
			// FollowCam is reset before the saved pose is written back, so the restored position
			// is the last one applied.
			transform.parent.GetComponent<FollowCam>().Reset();
			transform.parent.position = _PrevCamPos;
			transform.parent.rotation = _PrevCamRot;
		}	
	}
}
