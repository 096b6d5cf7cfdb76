/*
 * Adds no behaviour: its Start and Update are empty.
 */
using UnityEngine;

public class RopePivot : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
