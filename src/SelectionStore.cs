using UnityEngine;

public class SelectionStore : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // Clears the stored menu selection whenever this object starts.
        MenuSelector.ResetStoredSelection();
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
