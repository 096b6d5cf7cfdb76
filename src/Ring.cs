/*
 * A collectible ring that pulses while selected, shrinks and hides when deselected, and once
 * killed animates its material's _Fatten value before disappearing.
 */
using UnityEngine;

public class Ring : MonoBehaviour 
{
	Vector3 OrigScale = Vector3.one;
	
	bool Alive = true;
	
	float deathTimer = 0;
	
	public bool IsAlive()
	{
		return Alive;
	}
	
	// Use this for initialization
	void Start () 
	{
		Alive = true;
		OrigScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!Alive)
		{
			// Over 0.2 s _Fatten ramps from 0 toward -30 (at 0.1 s it is -15), then the object
			// deactivates.
			float deathTime = 0.2f;
			deathTimer += Time.deltaTime;
			if (deathTimer >= deathTime)
			{
				gameObject.SetActive(false);
			}
			GetComponent<MeshRenderer>().material.SetFloat("_Fatten",-30*deathTimer / deathTime);
		}
	}
	
	public void Select()
	{
		
		gameObject.SetActive(true);
		transform.localScale = Vector3.Lerp(transform.localScale,OrigScale*(1+0.05f*Mathf.Sin(Time.time*5)),0.5f);

	}
	
	public void DeSelect()
	{
		// Dead rings ignore this so their death animation can finish.
		if (!Alive)
			return;
		transform.localScale = Vector3.Lerp(transform.localScale,OrigScale*0.2f,0.5f);
		gameObject.SetActive(false);		
	}
	
	public void Kill()
	{
		Alive = false;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position,10);
	}
}
