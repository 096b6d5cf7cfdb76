/*
 * While GameManager.BoundsCheck returns true, the first child blinks; otherwise it is hidden.
 */
using UnityEngine;

public class BoundsControl : MonoBehaviour
{
	private GameManager _manager;

	private float FlashTime;

	private float maxTime = 2f;

	private void Start()
	{
		_manager = Object.FindObjectOfType<GameManager>();
	}

	private void Update()
	{
		if (_manager.BoundsCheck())
		{
			if (FlashTime > maxTime * 0.5f)
			{
				transform.GetChild(0).gameObject.SetActive(true);
			}
			else
			{
				transform.GetChild(0).gameObject.SetActive(false);
			}
		}
		else if (transform.GetChild(0).gameObject.activeSelf)
		{
			transform.GetChild(0).gameObject.SetActive(false);
		}
		// FlashTime runs from 0 to 2 seconds and wraps, and the child is shown during the second
		// half of each cycle.
		FlashTime += Time.deltaTime;
		if (FlashTime > maxTime)
		{
			FlashTime = 0f;
		}
	}
}
