using UnityEngine;

public class LandingZone : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
        
    }

	// Update is called once per frame
	void Update()
    {
        
    }

	public bool IsLanded(Rigidbody body)
	{
		// Squared speed under 1.1 is roughly under 1.05 units/s, so only a near-stop on a
		// LandingZone-layer collider counts.
		if (body.velocity.sqrMagnitude < 1.1f)
		{
			int mask = 1 << LayerMask.NameToLayer("LandingZone");

			if ( Physics.CheckSphere(body.position, 1.0f, mask) )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Position-only check with no speed requirement.
	/// </summary>
	public bool IsLanded(Vector3 Pos)
	{
		{
			int mask = 1 << LayerMask.NameToLayer("LandingZone");

			if ( Physics.CheckSphere(Pos, 1.0f, mask) )
			{
				return true;
			}
		}
		return false;
	}
}
