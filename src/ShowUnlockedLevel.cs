/*
 * Sets this label to the first level newly unlocked since the last time this ran. It compares
 * point thresholds against unlock flags kept in static fields, so the flags persist across scene
 * loads.
 */
using UnityEngine;

public class ShowUnlockedLevel : MonoBehaviour
{
    public static int PrevUnlockedL1 = 0;
    public static int PrevUnlockedL2 = 0;
    public static int PrevUnlockedL3 = 0;
    public static int PrevCredits = 0;
    
    // Use this for initialization
    void Awake ()
    {
			int unlock1 = 0;
			int unlock2 = 0;
			int unlock3 = 0;
		    
			
			TextMesh _textmesh = GetComponent<TextMesh>();
			
			// The thresholds are 15, 35 and 50 points. For example, if the stored flags are all 0
			// and there are 40 points, the label reads "Snowy Peak" and levels 1 and 2 are
			// recorded; a later run at 40 points leaves the text unchanged.
			int totalPoints = GameManager.GetTotalPoints();
			
			if(totalPoints > 14)
			{
				unlock1 = 1;
			}
			
			if(totalPoints > 34)
			{
				unlock2 = 1;
			}
			
			if(totalPoints > 49)
			{
				unlock3 = 1;
			}
			
			if(PrevUnlockedL1 == 0 && unlock1 == 1)
			{
				_textmesh.text = "Snowy Peak";
			}
			else if(PrevUnlockedL2 == 0 && unlock2 == 1)
			{
				_textmesh.text = "Rainy Plains";
			}
			else if(PrevUnlockedL3 == 0 && unlock3 == 1)
			{
				_textmesh.text = "Free Flight";
			}
			
			PrevUnlockedL1 = unlock1;
			PrevUnlockedL2 = unlock2;
			PrevUnlockedL3 = unlock3; 
			
			Debug.Log("unlock data:" + ShowUnlockedLevel.PrevUnlockedL1);
			
    }

    // Update is called once per frame
    void Update ()
    {

    }
}
