/*
 * Flies a rigidbody chopper each physics step from two sticks. The second stick's vertical axis
 * sets lift along the body's up, and the first stick and second horizontal give pitch, roll and
 * yaw torques. Paired opposite forces pull the body back toward level, and the same 60/70 degree
 * tilt limit applies. Start sets up three animation layers, and UpdateAnim freezes them and scrubs
 * their time from smoothed input so the pilot's sticks follow the controls. Hard or badly angled
 * collisions and dropping below height 1 call GameManager.EventFailed.
 */
using UnityEngine;

public class MiniChopper : Vehicle 
{
	public class Controls
	{
		public float thrust;
		public float X;
		public float Y;
		public float X2;
		public float Y2;
		public void Update()
		{
			thrust = Input.GetAxis("Fire1");
			Y = -Input.GetAxis("Vertical");
			X = -Input.GetAxis("Horizontal");
			Y2 = -Input.GetAxis("Vertical2");
			X2 = -Input.GetAxis("Horizontal2");
		}
	}
	private GameManager _manager;
	Controls _Controls = new Controls();
	public Transform RSholder;
	public Transform LSholder;
	public Transform RStick;
	public Transform LStick;

	private float _animLR = 0f;
	private float _animPitchUD = 0f;
	private float _animUD = 0f;

	float MaxCollisionImpulse = 20f;
	void Start()
	{
		_manager = FindObjectOfType<GameManager>();
		Animation anim = GetComponent<Animation>();
		// RollLR and additive PitchUD both drive the left shoulder and stick on separate layers;
		// ThrottleUD drives the right side.
		anim["RollLR"].layer = 0;
		anim["RollLR"].AddMixingTransform(LSholder, true);
		anim["RollLR"].AddMixingTransform(LStick, true);
		anim["RollLR"].weight = 1f;
		anim["PitchUD"].layer = 2;
		anim["PitchUD"].AddMixingTransform(LSholder, true);
		anim["PitchUD"].AddMixingTransform(LStick, true);
		anim["PitchUD"].weight = 1f;
		anim["PitchUD"].blendMode = AnimationBlendMode.Additive;
		anim["ThrottleUD"].layer = 1;
		anim["ThrottleUD"].AddMixingTransform(RSholder, true);
		anim["ThrottleUD"].AddMixingTransform(RStick, true);

	}
	void FixedUpdate()
	{
		// A near-paused game skips physics and the animation update.
		if (Time.timeScale < 0.1f)
		{
			return;
		}
		_Controls.Update();
		Rigidbody body = GetComponent<Rigidbody>();
		Vector3 thrustpoint = body.worldCenterOfMass;
		if (!_manager.IsInGame ())
		{
			// Outside the game, velocities are zeroed every step, but the forces below are still
			// added.
			body.velocity = Vector3.zero;
			body.angularVelocity = Vector3.zero;
		}

		//thrust force
		float thrustforce = (_Controls.Y2 + 0.2f) * 35f;

		if (transform.position.y > 2000f)
		{
			thrustforce = 0f;
		}

		//pitch force
		float pitchforce = _Controls.Y * 4f;
		//roll force
		float rollforce = _Controls.X * 4f;

		float yawforce = _Controls.X2 * 3f;

		// Example: at speed 50 lift is halved.
		thrustforce *= (100f - body.velocity.magnitude) / 100f;
		//applying forces
		Vector3 thrust = transform.up * thrustforce;
		//adding thrust to body
		body.AddForce(thrust);

		body.AddTorque(-transform.right * pitchforce*4f);

		body.AddTorque(-transform.up * yawforce*10f);

		body.AddTorque(transform.forward * rollforce *2.0f);
		
		Vector3 rollDamping = -0.5f*transform.right * Vector3.Dot(transform.right, body.velocity);//since when turning roll is appled to the body, this helps dampen that roll
		// Side slip is damped 1 unit behind the centre of mass, which also turns the nose into the
		// slip.
		body.AddForceAtPosition(rollDamping, thrustpoint - 1.0f * transform.forward);

		float dampVertical = Vector3.Dot(body.velocity, transform.up);
		Vector3 antiVertical = -0.75f * transform.up * dampVertical;
		body.AddForceAtPosition(antiVertical, thrustpoint + transform.up*2.0f);

		// Opposite forces 1 unit either side make a levelling torque that grows as the right axis
		// tilts from horizontal.
		float antipitch = -7f * Vector3.Dot(transform.right, Vector3.up);
		body.AddForceAtPosition(transform.up * antipitch, thrustpoint + transform.right * 1.0f);
		body.AddForceAtPosition(-transform.up * antipitch, thrustpoint - transform.right * 1.0f);

		// The same levelling for the forward axis, pulling the nose back toward horizontal.
		float antiroll = -7f *Vector3.Dot(transform.forward, Vector3.up);
		body.AddForceAtPosition(transform.up * antiroll, thrustpoint + transform.forward * 1.0f);
		body.AddForceAtPosition(-transform.up * antiroll, thrustpoint - transform.forward * 1.0f);

		body.AddTorque(-body.angularVelocity * 2.0f);

		body.AddForceAtPosition(-body.velocity * 0.0001f, thrustpoint + transform.up * 1.0f);

		body.angularVelocity *= 0.95f;

		Vector3 upvector = transform.up;
		float angle = Mathf.Acos(upvector.y);
		float maxangle = 70f * Mathf.Deg2Rad;
		float minangle = 60f * Mathf.Deg2Rad;
		// Past 60 degrees, spin about the horizontal axis Cross(world up, up) is reduced by 10% of
		// its positive part.
		if (angle > minangle)
		{
			Vector3 rotaxis = body.angularVelocity;
			Vector3 backwardsdir = Vector3.Cross(Vector3.up, upvector);
			backwardsdir.Normalize();
			float rotspeed = Vector3.Dot(backwardsdir, rotaxis);
			if (rotspeed > 0)
			{
				body.angularVelocity -= (rotspeed * backwardsdir * 0.1f);
			}
		}
		// Past 70 degrees the rotation is rebuilt with up exactly 70 degrees from vertical,
		// keeping its lean direction.
		if (angle > maxangle)
		{
			Vector3 flatupvector = upvector - Vector3.Dot(upvector, Vector3.up) * Vector3.up;
			flatupvector.Normalize();
			float sinangle = Mathf.Sin(maxangle);
			float cosangle = Mathf.Cos(maxangle);
			Vector3 lockupvector = flatupvector * sinangle + cosangle * Vector3.up;
			Vector3 flatforward = Vector3.Cross(lockupvector, transform.forward);
			flatforward.Normalize();
			Vector3 forwardvector = Vector3.Cross(flatforward, lockupvector);
			Quaternion newrotation = Quaternion.LookRotation(forwardvector, lockupvector);
			transform.rotation = newrotation;
		}

		if (transform.position.y < 1f)
		{
			_manager.EventFailed();
		}

		UpdateAnim();
	}

	private void UpdateAnim()
	{
		Animation anim = GetComponent<Animation>();
		// Each clip is restarted only when it has stopped; StopSameLayer leaves the other two
		// layers playing.
		if (!anim.IsPlaying("ThrottleUD"))
		{
			anim.Play("ThrottleUD", PlayMode.StopSameLayer);
		}
		if (!anim.IsPlaying("PitchUD"))
		{
			anim.Play("PitchUD", PlayMode.StopSameLayer);
		}
		if (!anim.IsPlaying("RollLR"))
		{
			anim.Play("RollLR", PlayMode.StopSameLayer);
		}
		anim["PitchUD"].speed = 0f;
		// Each step moves halfway toward the input. Example: from 0 with input 1, it gives 0.5 and
		// then 0.75.
		_animPitchUD = Mathf.Lerp(_animPitchUD, _Controls.Y, 0.5f);
		// Maps -1..1 to time 0..1; the roll and throttle clips below use the reverse mapping.
		anim["PitchUD"].normalizedTime = 0.5f * (_animPitchUD + 1f);
   									
		anim["RollLR"].speed = 0f;
		_animLR = Mathf.Lerp(_animLR, _Controls.X, 0.5f);
		anim["RollLR"].normalizedTime = 0.5f * (-_animLR + 1f);
   									
		anim["ThrottleUD"].speed = 0f;
		_animUD = Mathf.Lerp(_animUD, _Controls.Y2, 0.5f);
		anim["ThrottleUD"].normalizedTime = 0.5f * (-_animUD + 1f);
	}

	private void UpdateWheels(int wheel)
	{
		// Casts from 0.6 ahead of the centre to a wheel point 1.45 down and 0.9 to one side,
		// pushing up in proportion to how far the ray is blocked.
		Vector3 start = transform.position + -0.6f * -transform.forward;
		Vector3 end = transform.position + 1.45f * -transform.up + 0.9f * -transform.right + -0.6f * -transform.forward;
		if (wheel == 1)
		{
			end = transform.position + 1.45f * -transform.up + -0.9f * -transform.right + -0.6f * -transform.forward;
		}

		Vector3 diff = end - start;
		RaycastHit hit;
		if (Physics.Raycast(start, diff, out hit, diff.magnitude))
		{
			float force = (diff.magnitude - hit.distance) * 50f;
			
			Rigidbody body = GetComponent<Rigidbody>();
			
			float linearforce = 10f * Vector3.Dot(body.GetPointVelocity(end), diff.normalized);
			
			if (linearforce < 0)
			{
				// Damping can cancel the spring push but never turn it into a pull.
				linearforce = Mathf.Clamp(linearforce, -force, 0f);
				force += linearforce;
			}
			
			body.AddForceAtPosition(force * transform.up, end);
		}
		Debug.DrawLine(start, end, Color.black);
	}

	void OnCollisionEnter(Collision collision)
	{
		// A hard impact fails the event, and the per-contact checks still run, so failure can be
		// reported more than once.
		if (collision.impulse.magnitude > MaxCollisionImpulse)
		{
			_manager.EventFailed();
		}
		for (int i = 0; i < collision.contacts.Length; i++)
		{
			ContactPoint point = collision.contacts[i];
			// Ground-like normals allow about 45 degrees between the normal and the body's up;
			// other surfaces need dot 0.9.
			if (point.normal.y > 0.9f)
			{
				if (Vector3.Dot(point.normal, transform.up) < 0.7f)
				{
					_manager.EventFailed();
				}
			}
			else
			{
				if (Vector3.Dot(point.normal, transform.up) < 0.9f)
				{
					_manager.EventFailed();
				}
			}
		}
	}
}
