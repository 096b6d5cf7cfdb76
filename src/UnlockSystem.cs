/*
 * At start, picks how many of three level entries are open from the total points, using the
 * thresholds 15, 35 and 50. Locked entries get a lock object, an unusable button and a hint text.
 */
using UnityEngine;

public class UnlockSystem : MonoBehaviour
{
    public MenuSelector _selector;

    public GameObject Lock1;
    public GameObject Lock2;
    public GameObject Lock3;

    public MenuItemButton Item1;
    public MenuItemButton Item2;
    public MenuItemButton Item3;

    public TextMesh Text1;
    public TextMesh Text2;
    public TextMesh Text3;
    
    // Use this for initialization
    void Start ()
    {
        // For example, 40 points falls in the third branch: only Lock3 is shown, and Items 1 and 2
        // become usable.
        int totalPoints = GameManager.GetTotalPoints();

        //None
        if (totalPoints < 15)
        {
            // This code only activates lock objects and never hides them. A lock for an unlocked
            // level stays hidden only if it starts inactive in the scene, and text for an open
            // level is left as set in the scene.
            Lock1.SetActive(true);
            Lock2.SetActive(true);
            Lock3.SetActive(true);

            Item1.Usable = false;
            Item2.Usable = false;
            Item3.Usable = false;
            
            Text1.text = "Win 15 Wings\nto unlock";
            Text2.text = "Win 35 Wings\nto unlock";
            Text3.text = "Win 50 Wings\nto unlock";
        }
        //First Level
        else if (totalPoints < 35)
        {
            Lock2.SetActive(true);
            Lock3.SetActive(true);


            Item1.Usable = true;
            Item2.Usable = false;
            Item3.Usable = false;

            Text2.text = "Win 35 Wings\nto unlock";
            Text3.text = "Win 50 Wings\nto unlock";
        }
        //Second Level
        else if (totalPoints < 50)
        {
            Lock3.SetActive(true);
            
            Item1.Usable = true;
            Item2.Usable = true;
            Item3.Usable = false;

            Text3.text = "Win 50 Wings\nto unlock";
        }
        //All 
        else
        {
            Item1.Usable = true;
            Item2.Usable = true;
            Item3.Usable = true;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {

	}
}
