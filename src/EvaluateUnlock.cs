using UnityEngine;
using UnityEngine.SceneManagement;

public class EvaluateUnlock : MonoBehaviour
{
	private void Start()
	{
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		int totalPoints = GameManager.GetTotalPoints();
		// Points thresholds: more than 14, 34 and 49 unlock levels 1 to 3, and more than 80
		// unlocks the credits.
		if (totalPoints > 14)
		{
			num = 1;
		}
		if (totalPoints > 34)
		{
			num2 = 1;
		}
		if (totalPoints > 49)
		{
			num3 = 1;
		}
		if (totalPoints > 80)
		{
			num4 = 1;
		}
		bool flag = false;
		if (ShowUnlockedLevel.PrevUnlockedL1 != num)
		{
			flag = true;
		}
		if (ShowUnlockedLevel.PrevUnlockedL2 != num2)
		{
			flag = true;
		}
		if (ShowUnlockedLevel.PrevUnlockedL3 != num3)
		{
			flag = true;
		}
		bool flag2 = false;
		if (ShowUnlockedLevel.PrevCredits != num4)
		{
			// A credits change takes priority over any level change, so only the credits scene
			// loads.
			flag2 = true;
			flag = false;
		}
		if (flag2)
		{
			// Only the credits flag is stored here; the level flags stay as they were.
			ShowUnlockedLevel.PrevCredits = 1;
			SceneManager.LoadScene("Credits");
		}
		else if (flag)
		{
			Debug.Log("attempting unlock screen:" + ShowUnlockedLevel.PrevUnlockedL1);
			SceneManager.LoadScene("UnlockScreen");
		}
	}

	private void Update()
	{
	}
}
