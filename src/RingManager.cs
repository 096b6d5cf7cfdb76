/*
 * Treats every child transform as a Ring and the first Vehicle found as the player, collecting
 * rings within 20 units. Without MustGetAll any active, alive child in range is taken; with it
 * only the child at nextRing counts, the rest are deselected each frame, a marker previews the
 * following ring, and once all are taken, landing in the zone calls EventComplete(0). LateUpdate
 * points the HUD arrow at the current ring or the landing indicator.
 */
using UnityEngine;

public class RingManager : MonoBehaviour 
{
	int nextRing = 0;

	GameObject _Player;
	
	public LandingZone _LandingZone;
	
	public bool MustGetAll;
	
	public enum ScoreType
	{
		Time,
		Points,
	};
	SoundEffectManager _soundMan;
	
	HUDArrow _HUDArrow;
	
	Camera _UserCamera;
	public ScoreType _type;
	
	public RingMarker _RingMarker;
	// Use this for initialization
	void Start () 
	{
		_UserCamera = FindObjectOfType<VRCamera>().GetComponent<Camera>();
		_HUDArrow = FindObjectOfType<HUDArrow>();
		if (_LandingZone == null)
		{
			_LandingZone = FindObjectOfType<LandingZone>();
		}
		_soundMan = FindObjectOfType<SoundEffectManager>();
		_Player = FindObjectOfType<Vehicle>().gameObject;
		
		_RingMarker = FindObjectOfType<RingMarker>();
		if (_RingMarker)
			_RingMarker.gameObject.SetActive(false);
	}
	
	int RingsCollected;
	
	public int GetNumRingsCollected()
	{
		return RingsCollected;
	}
	
	
	
	
	bool RingsComplete = false;
	
	public GameObject _LandingIndicator;
	// Update is called once per frame
	void Update () 
	{
		if (!MustGetAll)
		{
			for (int i=0;i<transform.childCount;i++)
			{
				Vector3 diff = _Player.transform.position - transform.GetChild(i).transform.position;
				if (diff.magnitude < 20 && transform.GetChild(i).gameObject.activeSelf)
				{
					Ring ring = transform.GetChild(i).GetComponent<Ring>();
					
					
					// Kill only flags the ring, so this check keeps a dying ring from counting
					// again on later frames.
					if (ring.IsAlive())
					{
						ring.Kill();
						nextRing++;
						RingsCollected++;
						_soundMan.PlayOneShot(SoundEffectManager.eSoundEffect.Collect);
					}
				}
			}
		}
		else
		{
			Vector3 diff = _Player.transform.position - transform.GetChild(nextRing).transform.position;
			
			if (diff.magnitude < 20)
			{
				Ring ring = transform.GetChild(nextRing).GetComponent<Ring>();
				

				if (ring.IsAlive())
				{
					ring.Kill();
					nextRing++;
					RingsCollected++;
					
					_soundMan.PlayOneShot(SoundEffectManager.eSoundEffect.Collect);
					
					// Taking the last child marks completion and wraps nextRing to 0; that ring is
					// already dead, so nothing more is counted.
					if (nextRing == transform.childCount)
					{
						RingsComplete = true;
					}
					nextRing = nextRing % transform.childCount;
				}
			}	
			
			for (int i=0;i<transform.childCount;i++)
			{
				
				if (i != nextRing)
				{
					transform.GetChild(i).GetComponent<Ring>().DeSelect();
				}
				
			}		
			if (!RingsComplete)
				transform.GetChild(nextRing).GetComponent<Ring>().Select();

			// The marker previews the ring after the current one and hides on the last and once all
			// are collected.
			int Marker = nextRing+1;
			if (Marker < transform.childCount && !RingsComplete)
			{
				if (_RingMarker)
				{
					_RingMarker.gameObject.SetActive(true);
					_RingMarker.transform.position = transform.GetChild(Marker).position;
				}
			}
			else
			{
				if (_RingMarker)
				{
					_RingMarker.gameObject.SetActive(false);
				}
			}
			
			if (RingsComplete)
			{
				// Once complete, the run ends only when the landing zone reports the player's
				// rigidbody as landed.
				if (_LandingZone.IsLanded(_Player.GetComponent<Rigidbody>()))
					FindObjectOfType<GameManager>().EventComplete(0);
			}
		}
	}
	
	
	void LateUpdate()
	{
		if (MustGetAll)
		{
		if (!RingsComplete)
		{
			UpdateHUDArrow(transform.GetChild(nextRing).position);
		}
		else
		{
			if (_LandingIndicator)
			{
				UpdateHUDArrow(_LandingIndicator.transform.position);
				_LandingIndicator.SetActive(true);
			}
		}
		}
	}
	void UpdateHUDArrow(Vector3 TargetPos)
	{
		_HUDArrow.transform.parent = _UserCamera.transform;
		
		// Projects the camera-relative target onto a plane 0.75 in front of the camera, giving
		// Target × 0.75 / (Target · forward); a target 10 ahead and 3 right lands 0.225 from the
		// plane centre, inside the 0.35 radius, so the arrow hides.
		Vector3 Target = TargetPos - _UserCamera.transform.position;
		Vector3 LookForward = _UserCamera.transform.forward;

		Vector3 n = LookForward;
		
		float d = 0.75f;
		
		float howInFront = Vector3.Dot(Target,n) - d;
		
		float ptofplane = howInFront / Vector3.Dot(Target,n);
		
		Vector3 pointOnPlane = Target - ptofplane*Target;
		
		Vector3 camPoint = LookForward*d;
		
		float hudRad = 0.35f;
		if ((pointOnPlane - camPoint).magnitude > hudRad)
		{
			//Show arrow		
			_HUDArrow.Show();
		
		
		// Outside the radius the arrow sits on the 0.35 circle toward the target, mirrored when
		// the target is behind, then scaled in camera-local space by the camera scale.
		Vector3 PlanePos = (pointOnPlane - camPoint).normalized*hudRad;
		if (howInFront < 0)
			PlanePos = -PlanePos;
		_HUDArrow.transform.position = PlanePos + camPoint + _UserCamera.transform.position;
		_HUDArrow.transform.localPosition *= FollowCam._sCamScale;
		
		}
		else
		{
			_HUDArrow.Hide();
		}
		
		//arrow lookat
		_HUDArrow.transform.rotation = Quaternion.LookRotation((Target).normalized,-LookForward);
	}
	
	/// <summary>
	/// Aims each ring from its previous neighbour toward its next; the first ring aims from itself
	/// to the next and the last from the previous to itself, so the path is open.
	/// </summary>
	public void OrientRings()
	{
		for (int i = 0; i <  transform.childCount; i++)
		{
			Transform current = transform.GetChild(i);
			
			int NextIndex = (i+1) % transform.childCount;
			Transform next = transform.GetChild(NextIndex);
			
			int n = i-1;
			if (n < 0)
				n = transform.childCount-1;
			
			Transform prev = transform.GetChild(n);
			
			Vector3 Forward = (next.position-prev.position).normalized;
			
			if (NextIndex == 0)
			{
				Forward = (current.position - prev.position).normalized;
			}

			if (n == transform.childCount-1)
			{
				Forward = (next.position - current.position).normalized;
			}
			
			current.rotation = Quaternion.LookRotation(Forward);
		}
	}
	
	/// <summary>
	/// The gizmo lines close the loop, linking the last child back to the first.
	/// </summary>
	void OnDrawGizmos()
	{
		for (int i = 0; i <  transform.childCount; i++)
		{
			Transform current = transform.GetChild(i);
			int NextIndex = (i+1) % transform.childCount;
			Transform next = transform.GetChild(NextIndex);
			
			Gizmos.DrawLine(current.position,next.position);
		}
	}
}
