/*
 * Produces flight controls for an AirPlane from a per-frame state machine: take-off climbs to
 * height 50, then Follow chases _Target. UpdateInput returns the same Controls object every call,
 * so callers see the values Update rewrites.
 */
using UnityEngine;

public class PlaneAI : MonoBehaviour 
{
	enum AIState
	{
		TakeOff,
		Follow,
		AvoidTerrain,
		Escape,
		Circle,
	};
	AIState state = AIState.TakeOff;
	
	public Transform _Target;
	
	Rigidbody _TargetBody;
	void Start () 
	{
		_TargetBody = _Target.GetComponent<Rigidbody>();
	}
	
	AirPlane.Controls _AIControls = new AirPlane.Controls();
	
	
	public AirPlane.Controls UpdateInput()
	{
		return _AIControls;
	}
	
	void UpdateTakeOff()
	{
		_AIControls.thrust = 1;
		Vector3 self = transform.position;
		Vector3 targ = _Target.transform.position;
		// Below 50 units it climbs, pitching up until forward.y reaches 0.7 and down past it,
		// while rolling by -right.y to level the wings.
		if (self.y < 50)
		{
			if (transform.forward.y < 0.7f)
			{
				_AIControls.Y = 0.5f;
			}
			else
			{
				_AIControls.Y = -0.5f;
			}
			
			float rot = transform.right.y;
			
			_AIControls.X = -rot;
		}
		else
		{
			state = AIState.Follow;
		}
		
		_AIControls.X = Mathf.Clamp(_AIControls.X,-1,1);
		_AIControls.Y = Mathf.Clamp(_AIControls.Y,-1,1);			
	}
	void UpdateFollow()
	{
		_AIControls.thrust = 1;
		Vector3 self = transform.position;
		Vector3 targ = _Target.transform.position;
		// Aims at where the target will be in half a second when it has a rigidbody.
		if (_TargetBody)
			targ = targ + _TargetBody.velocity*0.5f;
		
		Vector3 SelfTarg = targ - self;
		
		float targHeight = targ.y;
		
		float Distance = SelfTarg.magnitude;
		
		float Dot = Vector3.Dot(SelfTarg.normalized,transform.up);
		// The gain of 10 saturates early: a direction only 0.1 along the plane's up already gives
		// full pitch.
		float offsetAngle = Dot*10;
		offsetAngle = Mathf.Clamp(offsetAngle,-1,1);
		
		_AIControls.Y = offsetAngle;
		
		
		Vector3 TargRight = transform.right - Vector3.up*Vector3.Dot(Vector3.up,transform.right);
		TargRight.Normalize();
		
		float dirToAI = Vector3.Dot(transform.forward,SelfTarg.normalized);			
		float dotProduct = Vector3.Dot(SelfTarg.normalized,TargRight); 
		
		// A target behind the plane pushes the turn term past ±1 so it clamps to a full turn
		// toward its side.
		if (dirToAI < 0)
		{
			if (dotProduct > 0)
				dotProduct++;
			else
				dotProduct--;
		}
		
		
		dotProduct = Mathf.Clamp(dotProduct,-1,1);
		
		float DotProductB = -Vector3.Dot(transform.right,Vector3.up);
		
		float toTurn = dotProduct;
		toTurn *= 10;		
		toTurn = Mathf.Clamp(toTurn,-1,1);
		
		float zRot = 0;
		// Roll mixes wing levelling with the turn: level wings and a target to the right with dot
		// 0.3 give toTurn 1 and X = -1.
		zRot = DotProductB - toTurn;
		zRot = Mathf.Clamp(zRot,-1,1);
		
		_AIControls.X = zRot;	
		
		_AIControls.X = Mathf.Clamp(_AIControls.X,-1,1);
		_AIControls.Y = Mathf.Clamp(_AIControls.Y,-1,1);		
	}
	

	
	
	void UpdateAvoidTerrain()
	{
	}
	void UpdateEscape()
	{
	}
	void UpdateCircle()
	{
	}
	

	
		void Update()
	{
		switch (state)
		{
			case AIState.TakeOff:
			{
				UpdateTakeOff();			
			}
			break;
			case AIState.Follow:
			{
				UpdateFollow();			
			}
			break;
			case AIState.AvoidTerrain:
			{
				UpdateAvoidTerrain();			
			}
			break;	
			case AIState.Escape:
			{
				UpdateEscape();			
			}
			break;	
			case AIState.Circle:
			{
				UpdateCircle();			
			}
			break;									
		}
	}
	

}
