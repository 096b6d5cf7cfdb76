/*
 * Shows up to three wing objects for one level's stored score.
 */
using UnityEngine;

public class WingSystem : MonoBehaviour
{
    public GameObject Wing1;
    public GameObject Wing2;
    public GameObject Wing3;
    public GameManager.GameLevel _Level;

	// Use this for initialization
	void Start ()
	{
            // Each check only activates a wing and never hides one. A score of 2 shows Wing1 and
            // Wing2, and any score above 2 shows all three.
            if (GameManager.GetScore(_Level) > 2)
            {
                Wing3.SetActive(true);
            }

            if (GameManager.GetScore(_Level) > 1)
            {
                Wing2.SetActive(true);
            }       

            if (GameManager.GetScore(_Level) > 0)
            {
                Wing1.SetActive(true);
            }
	}
    
	// Update is called once per frame
	void Update ()
    {
	}
}
