/*
 * A component whose Start and Update are empty, so it adds no behaviour of its own.
 */
using UnityEngine;

public class FinishCamLocation : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
