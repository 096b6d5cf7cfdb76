/*
 * On Start, turns the total points into unlock flags and loads the credits or unlock screen when a
 * flag differs from ShowUnlockedLevel's stored values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EvaluateUnlock : MonoBehaviour
{
	private void Start()
	{
		int unlock1 = 0;
		int unlock2 = 0;
		int unlock3 = 0;
		int credits = 0;
		int totalPoints = GameManager.GetTotalPoints();
		// The thresholds are 15, 35, 50 and 81 points; for example, 40 points sets unlock1 and
		// unlock2 only.
		if (totalPoints > 14)
		{
			unlock1 = 1;
		}
		if (totalPoints > 34)
		{
			unlock2 = 1;
		}
		if (totalPoints > 49)
		{
			unlock3 = 1;
		}
		if (totalPoints > 80)
		{
			credits = 1;
		}
		bool newUnlock = false;
		if (ShowUnlockedLevel.PrevUnlockedL1 != unlock1)
		{
			newUnlock = true;
		}
		if (ShowUnlockedLevel.PrevUnlockedL2 != unlock2)
		{
			newUnlock = true;
		}
		if (ShowUnlockedLevel.PrevUnlockedL3 != unlock3)
		{
			newUnlock = true;
		}
		bool newCredits = false;
		// Any change to the credits flag takes priority over level unlocks; here only PrevCredits
		// is updated, and only to 1.
		if (ShowUnlockedLevel.PrevCredits != credits)
		{
			newCredits = true;
			newUnlock = false;
		}
		if (newCredits)
		{
			ShowUnlockedLevel.PrevCredits = 1;
			SceneManager.LoadScene("Credits");
		}
		else if (newUnlock)
		{
			Debug.Log("attempting unlock screen:" + ShowUnlockedLevel.PrevUnlockedL1);
			SceneManager.LoadScene("UnlockScreen");
		}
	}

	private void Update()
	{
	}
}
