using UnityEngine;

/// <summary>
/// Saves game data when the scene starts; it has no other behaviour.
/// </summary>
public class SaveOnStart : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		GameManager.SaveGameData();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
