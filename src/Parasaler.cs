/*
 * Drives a rigidbody glider that waits pinned at its start point, launches on the first Fire1
 * press, and then glides under hand-built lift, drag and rope forces tied to the boat transform
 * until it touches something or drops below height 1. Input is read once per physics step through
 * the Controls object, with Update carrying presses from frames that ran no step. The state value
 * picks the animation pose and, in Land, decides success or failure through LandingZone and
 * GameManager. Setting Dead ends every later step.
 */
using UnityEngine;

public class Parasaler : Vehicle
{	
	public class Controls 
	{
		public bool button;
		// A press that its frame ran no physics step for, kept by Update for the next step.
		public bool pressed;
		// Set once a physics step has taken this frame's press.
		public bool taken;
		public float X;
		public float Y;
		public float X2;
		public float Y2;

		public void Update()
		{
			// Fire1 counts once: in the first physics step of the frame it is pressed in, or in the
			// next step where that frame runs none.
			button = pressed || (Input.GetButtonDown("Fire1") && !taken);
			taken |= button;
			pressed = false;
			Y =  Mathf.Clamp(-Input.GetAxis("Vertical"), -1, 1);
			X = -Input.GetAxis("Horizontal");
			
			Y2 =   -Input.GetAxis("Vertical2");
			X2 =   -Input.GetAxis("Horizontal2");
		}
	};
	
	Controls _Controls = new Controls();
	
	
	enum freeFallState
	{
		waiting,
		jump,
		fall,
		parashoot,
		Land,
	};
	
	freeFallState _state;
	
	public float RopeLength = 50;
	
	public float JumpStrength = 3;
	
	bool shootOpen;
	/// <summary>
	/// True until the launch press; while set, each step pins the body at originalPos with no
	/// velocity.
	/// </summary>
	bool locked = true;
	
	Vector3 originalPos;
	
	public GameObject Rig;
	
	private GameManager _manager;
	
	// Use this for initialization
	void Start () 
	{
		originalPos = transform.position;
		_manager = FindObjectOfType<GameManager>();
		_SplineSystem.enabled = false;
	}
	
	public SplineFollower _SplineSystem;
	
	bool Dead = false;
	
	public Transform boat;
	
	/// <summary>
	/// Set by any collider staying in contact, and nothing here clears it, so once touching, every
	/// later step takes the ground branch.
	/// </summary>
	bool OnGround=false;
	void Update()
	{
		// A press that no physics step took in this frame waits for the next step; not while paused.
		_Controls.pressed |= Input.GetButtonDown("Fire1") && !_Controls.taken && Time.deltaTime > 0;
		_Controls.taken = false;
	}

	void FixedUpdate()
	{	
		// A paused game (PauseMenu sets the time scale to 0) and a decided run both skip the whole
		// step, including reading input.
		if (Time.timeScale < 0.1f || Dead)
			return;
		
		_Controls.Update();

		Rigidbody rigidbody = GetComponent<Rigidbody>();
		
		rigidbody.angularVelocity = rigidbody.angularVelocity*0.95f;
	
		// Contact after the canopy opened is a landing; contact before it, even while still
		// pinned, fails the run.
		if (OnGround && shootOpen)
		{
			_state = freeFallState.Land;
		}
		else if (OnGround)
		{
			Dead = true;
			FindObjectOfType<GameManager>().EventFailed();
		}		
			
		// Runs before the state branches so a Land state set just above is resolved in this same
		// step.
		UpdateAnims();
	
		if (_state == freeFallState.Land)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			
			// Keeps only the horizontal heading, falling back to world forward when the body
			// points nearly straight up or down.
			Vector3 forward = transform.forward;
			forward.y =0;
			if (forward.magnitude > 0.01f)
				forward.Normalize();
			else
				forward = Vector3.forward;
			
			transform.rotation = Quaternion.LookRotation(forward,Vector3.up);
			
		}
		else if (_manager.IsIntro())
		{
			transform.position = originalPos;
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;			
		}
		else
		{					
			float yaw = 1.25f * _Controls.X;
			
			// Forces act at points above the centre of mass, so they also turn the body;
			// gripVelocity is the velocity of the point 2 units along the body's up.
			Vector3 gripVelocity = rigidbody.GetPointVelocity(rigidbody.worldCenterOfMass+transform.up*2);
			
			Vector3 lift = transform.up + transform.forward*0.5f;
			lift.Normalize();
			

			// Pitch input scales lift: Y = 0 gives 0.5, Y = 0.25 gives the full 1, and Y = -0.25
			// or lower gives none.
			float liftMod = Vector3.Dot(lift,rigidbody.velocity) * Mathf.Clamp01(2.0f*_Controls.Y +0.5f);
			// lift
			rigidbody.AddForceAtPosition(liftMod*0.35f*transform.up.normalized,rigidbody.worldCenterOfMass+transform.up*2 + Vector3.up*5);
			
			// air res
			float liftForce = Vector3.Dot(gripVelocity,-lift);
			// Only motion into the lift surface pushes back, capped at 1000 before the 1.75 gain.
			liftForce = Mathf.Clamp(liftForce,0,1000);
		
			Vector3 liftNormal = 1.75f*lift * liftForce;
			rigidbody.AddForceAtPosition(liftNormal,rigidbody.worldCenterOfMass+transform.up*2); 
			
			// air rest 2
            float gripSpeed = gripVelocity.magnitude;
			// Drag grows with grip speed, for example 20 units/s gives -3 along the velocity, and
			// stops at -100.
			float dragMag = -0.15f * gripSpeed;
			dragMag = Mathf.Clamp(dragMag,-100,0);
			Vector3 drag = dragMag*rigidbody.velocity.normalized;
			rigidbody.AddForceAtPosition(drag,rigidbody.worldCenterOfMass+transform.up*3);
			
			// air rest 3
			Vector3 slideDrag = -0.5f*transform.right * Vector3.Dot(gripVelocity,transform.right);
			// Opposes half of the sideways grip velocity, damping slides along the body's right
			// axis.
			rigidbody.AddForceAtPosition(slideDrag, rigidbody.worldCenterOfMass+transform.up*2);
			
			
			// Y pitches with torque 20·Y about -right; X yaws with torque 2.5·X about -up.
			float forwardTurn = 5.0f* _Controls.Y;
			
			rigidbody.AddTorque(-transform.right*forwardTurn*4);		
			
			rigidbody.AddTorque(-transform.up*yaw*2);
			
			Vector3 originDirection = boat.position - transform.position;
			// Beyond RopeLength the boat pulls with 0.2 per unit of stretch: at distance 60 with
			// the default 50, the pull is 2 toward the boat, applied off-centre so it also turns
			// the body.
			if (originDirection.magnitude > RopeLength)
			{
				float stretch = originDirection.magnitude - RopeLength;
				Vector3 planeForwardFlat = transform.forward;
				planeForwardFlat.y = 0;
				rigidbody.AddForceAtPosition(stretch*0.2f*originDirection.normalized,rigidbody.worldCenterOfMass + originDirection*1f+planeForwardFlat*2 - transform.up*0.1f);
			}
			// The first button press throws the body forward at JumpStrength, shows the canopy rig
			// and starts the spline follower.
			if (locked)
			{
				transform.position = originalPos;
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
				
				if (_Controls.button)
				{
					rigidbody.velocity = transform.forward*JumpStrength;
					locked = false;
					shootOpen = true;
					
					Rig.SetActive(true);	
					_state = freeFallState.parashoot;
					_SplineSystem.enabled = true;
				}
			}
			
			
			Vector3 c_Up = transform.up;
			float TiltAngle = Mathf.Acos(c_Up.y);
			float MaxAngle = 70 * Mathf.Deg2Rad;
			float MinAngle = 60 * Mathf.Deg2Rad;
			
			// TiltAngle is the angle from world up in radians; past 60° only spin that tilts the
			// body further over is cut by 10% per step, and spin back toward upright is left
			// alone.
			if (TiltAngle > MinAngle)
			{
				Vector3 angularVelocity = rigidbody.angularVelocity;
				Vector3 crossUp = Vector3.up;
				Vector3 axis = Vector3.Cross(crossUp,c_Up);
				axis.Normalize();

				float dot = Vector3.Dot(axis,angularVelocity);
				if (dot > 0)
				{					
					rigidbody.angularVelocity -= dot*axis * 0.1f;
				}
				
			}
			
			// Past 70° the orientation is snapped: up is rebuilt at exactly 70° in the same
			// horizontal direction (its y becomes about 0.34) and forward is re-projected
			// perpendicular to it.
			if (TiltAngle > MaxAngle)
			{
				Vector3 UpAxis = c_Up - Vector3.Dot(c_Up,Vector3.up)*Vector3.up;
				UpAxis.Normalize();
				float newSin = Mathf.Sin(MaxAngle);
				float newCos = Mathf.Cos(MaxAngle);
				c_Up = UpAxis*newSin + newCos*Vector3.up;
				
				Vector3 rotA = Vector3.Cross(c_Up,transform.forward);
				rotA.Normalize();
				Vector3 cf = Vector3.Cross(rotA,c_Up);
				Quaternion q = Quaternion.LookRotation(cf,c_Up);
				
				transform.rotation = q;
			}
			Vector3 originDir = originDirection;
			originDir.y = 0;
			originDir.Normalize();
			Vector3 facingDir = transform.forward;
			facingDir.y = 0;
			facingDir.Normalize();
			
						float angleDrift = Mathf.Deg2Rad*Vector3.Angle(originDir,facingDir);
			float MaximumAngleChange = 85*Mathf.Deg2Rad;
			
			// Keeps the flat heading within 85° of the direction to the boat; the cross product
			// picks the side, so at 100° off the body is turned back 15° about world up.
			if (Mathf.Abs(angleDrift) > MaximumAngleChange)
			{
				float howMuch = MaximumAngleChange;
				if (Vector3.Cross(originDir,facingDir).y < 0)
				{
					howMuch = -howMuch;
					angleDrift = -angleDrift;
				}
				float scaley = angleDrift-howMuch;
				Quaternion rotat = Quaternion.AngleAxis(-Mathf.Rad2Deg*(scaley),Vector3.up);
				Quaternion r2 = rotat * transform.rotation;
				
				transform.rotation = r2;
			}
			
			// Falling below height 1 fails the run unless the game has already finished.
			if ((transform.position.y < 1.0f && !_manager.IsGameFinished()))
			{
				Dead = true;
				_manager.EventFailed();
			}
			
		}
	}
	
	private void OnCollisionStay (Collision collisionInfo) 
	{
		OnGround = true;
	}
	
	/// <summary>
	/// Fall and canopy poses are scrubbed, not played: speed is 0 and normalizedTime is set from
	/// input or roll.
	/// </summary>
	void UpdateAnims()
	{
		Animation AnimController = GetComponent<Animation>();
		switch (_state)
		{
			case freeFallState.waiting:
			{
				AnimationState state = GetComponent<Animation>()["Jump"];
				state.time = 0;
				state.speed = 0;
			}
			break;
			case freeFallState.jump:
			{
				AnimationState state = GetComponent<Animation>()["Jump"];
				state.speed = 0.5f;
				// Jump plays at half speed, so its clip time reaches 1 after about 2 seconds,
				// switching to fall.
				if (state.time >= 1)
				{
					_state = freeFallState.fall;				
				}
			}
			break;
			case freeFallState.fall:
			{
				if (!AnimController.IsPlaying("FreeFall"))
				{
					AnimController.CrossFade("FreeFall");
				}
				AnimController["FreeFall"].speed = 0;
				
				// Eases the pose 25% of the way per step toward X mapped from -1..1 onto 0..1; X =
				// 1 targets the clip end.
				AnimController["FreeFall"].normalizedTime = Mathf.Lerp(AnimController["FreeFall"].normalizedTime,(Mathf.Clamp(_Controls.X,-1,1) +1)*0.5f,0.25f);
			}
			break;
			case freeFallState.parashoot:
			{
				if (!AnimController.IsPlaying("Idle"))
				{
					AnimController.CrossFade("Idle");
				}
				AnimController["Idle"].speed = 0;
				
				// Pose follows roll: right.y = -0.25 gives (0.5 + 1) × 0.5 = 0.75; tilts of 0.5 or
				// more saturate.
				AnimController["Idle"].normalizedTime = (Mathf.Clamp(-transform.right.y*2,-1,1)+1)*0.5f;
			}
			break;
			case freeFallState.Land:
			{
				if (!AnimController.IsPlaying("Land"))
				{
					AnimController.CrossFade("Land");
				}
				
				if (!Rig.GetComponent<Animation>().IsPlaying("LandChute"))
				{
					Rig.GetComponent<Animation>()["LandChute"].speed = 0.2f;
					Rig.GetComponent<Animation>().Play("LandChute");
				}
				
				Rigidbody rigidbody = GetComponent<Rigidbody>();
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;

				// Touchdown decides the run at once: inside the landing zone calls
				// EventComplete(3), elsewhere EventFailed, and Dead stops later steps so this runs
				// once.
				LandingZone Land = FindObjectOfType<LandingZone>();
				if (Land.IsLanded(rigidbody.position))
				{
					Dead = true;
					FindObjectOfType<GameManager>().EventComplete(3);
				}
				else
				{
					Dead = true;
					FindObjectOfType<GameManager>().EventFailed();
				}
			}
			break;
		}
	}
}
