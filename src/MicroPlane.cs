/*
 * Flies a rigidbody plane each physics step from player input, or from a PlaneAI on the same
 * object, turning thrust, stick and brake into forces and torques, then adding lift, damping, drag
 * and a hard tilt limit. OnCollisionStay sets OnGround, FixedUpdate reads it for ground friction
 * and clears it at the end, so the flag only covers the latest physics step. Hard impacts, badly
 * angled contacts and dropping below height 1 all call GameManager.EventFailed. Start must find
 * the GameManager before the first FixedUpdate. Smoothed roll input also turns saleRotPoint and
 * scrubs the Idle animation.
 */
using UnityEngine;

public class MicroPlane : Vehicle 
{
	public AudioSource _PropSound;
	/// <summary>
	/// One step's input; the AI may overwrite thrust, X and Y, but brake always comes from the
	/// player.
	/// </summary>
	public class Controls
	{
		public float thrust;
		public float brake;
		public float X;
		public float Y;
		public void Update()
		{
			thrust = Input.GetAxis("Fire1");
			brake = Input.GetAxis("Fire2");
			Y = -Input.GetAxis("Vertical");
			X = -Input.GetAxis("Horizontal");
		}
	}
	private PlaneAI _AI; 
	private GameManager _manager;
	Controls _Controls = new Controls();
	private bool OnGround;//any part of the plane collides with the ground, no distinguishing
	float MaxCollisionImpulse = 20f;//change this if impact grading is on

	public Transform saleRotPoint;
	private float graphicControlRot;

	void Start()
	{
		_manager = FindObjectOfType<GameManager>();
		_AI = GetComponent<PlaneAI>();
	}

	void OnCollisionEnter(Collision collision)
	{
		// The contact checks below still run after this, so EventFailed can be called several
		// times for one collision.
		if (collision.impulse.magnitude > MaxCollisionImpulse)
		{
			_manager.EventFailed();
		}
		for (int i = 0; i < collision.contacts.Length; i++)
		{
			ContactPoint point = collision.contacts[i];
			// A near-vertical normal counts as ground and allows the plane's up to be about 45
			// degrees off it (dot 0.7); any other surface needs dot 0.9.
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

	void OnCollisionStay(Collision collisionInfo)
	{
		// Cleared at the end of each FixedUpdate and set again only by physics steps that report
		// contact.
		OnGround = true;
	}

	void FixedUpdate()
	{
		// A near-paused game skips the whole step, including the OnGround reset at the end.
		if (Time.timeScale < 0.1f)
		{
			return;
		}
		_Controls.Update();
		if (_AI)
		{
			_Controls.thrust = _AI.UpdateInput().thrust;
			_Controls.X = _AI.UpdateInput().X;
			_Controls.Y = _AI.UpdateInput().Y;
		}
		Rigidbody body = GetComponent<Rigidbody>();
		if (!_manager.IsInGame ())
		{
			// Outside the game, velocities are zeroed every step, but the forces below are still
			// added.
			body.velocity = Vector3.zero;
			body.angularVelocity = Vector3.zero;
		}
		//control effectiveness based on speed
		float speedfactor = Vector3.Dot(body.velocity, transform.forward) * 0.1f;
		// Example: 5 forward gives 0.5 and then 0.25; 20 forward clamps to 1; standing still gives
		// 0.01.
		speedfactor = Mathf.Clamp(speedfactor, 0.1f, 1f);
		speedfactor *= speedfactor;

		//thrust force
		float thrustforce = _Controls.thrust * 10f;
		if (transform.position.y > 2000f)
		{
			thrustforce = 0f;
		}

		//propeller sound
		_PropSound.volume = (1f + thrustforce / 10f) * 0.5f;
		// Uses thrust before speed scaling: full thrust gives volume 1, and a full brake lowers it
		// to 0.8.
		_PropSound.volume = Mathf.Clamp01(_PropSound.volume - _Controls.brake * 0.2f);

		//pitch force
		float pitchforce = _Controls.Y * 0.8f * 4f * speedfactor;//* 0.8f	 = input scale
		//roll force
		float rollforce = _Controls.X * 10f * speedfactor;

		float maxvelmagnitude = 30f;

		// Example: at speed 15 thrust is halved ((30-15)/30); at 30 or more it is zero.
		thrustforce *= Mathf.Clamp01((maxvelmagnitude - body.velocity.magnitude) / maxvelmagnitude);
   		//applying forces
		Vector3 thrust = transform.forward * thrustforce;
		//adding thrust to body
		body.AddForce(thrust);

		if (pitchforce < 0)
		{
			pitchforce *= 0.5f;
		}

		// Pushing 5 units behind the body's position pitches the nose rather than only moving the
		// plane.
		body.AddForceAtPosition(-transform.up * pitchforce, body.transform.position - 5 * transform.forward);

		body.AddTorque(transform.forward * rollforce);

		Vector3 rollDamping = -1.5f * transform.right * Vector3.Dot(transform.right, body.velocity);//since when turning roll is appled to the body, this helps dampen that roll

		body.AddForceAtPosition(rollDamping, body.transform.position + 5 * transform.up - 5 * transform.forward);

		Vector3 brakeForce = -0.21f * transform.up * Vector3.Dot(transform.up, body.velocity);//simulates air breaks / flaps opening (immitates the effect of flaps)

		body.AddForceAtPosition(brakeForce, body.transform.position - 5 * transform.forward);

		// Example: 10 forward gives 5, minus pitchforce, then clamped to 0..10 so lift never pulls
		// down.
		float liftforce = 0.5f * Vector3.Dot(transform.forward, body.velocity);
		liftforce -= pitchforce;
		liftforce = Mathf.Clamp(liftforce, 0f, 10f);
		body.AddForce(liftforce * transform.up);

		//air break
		if (Vector3.Dot(transform.forward, body.velocity) > 0f)// direction in which the plane is pointed
		{
			body.AddForce(-(_Controls.brake) * 4 * transform.forward);
		}
		float upvel = Vector3.Dot(body.velocity, transform.up);
		Vector3 forceonup = -1.5f * transform.up * upvel;
		body.AddForce(forceonup);

		body.AddTorque(-body.angularVelocity * 2.0f);
	
		body.AddForceAtPosition(-body.velocity * 0.0001f, transform.position + transform.up * 1.0f);
		// Thrust is zero here above 2000 or at speed 30 or more, so ground friction can apply then
		// too.
		if (OnGround && thrustforce <= 0.0f)//ground friciton
		{
			body.AddForceAtPosition((-body.velocity * 0.7f), transform.position + transform.up * 1.0f);
		}
		if(OnGround)
		{
			float rollspeed = Vector3.Dot(body.angularVelocity, transform.right);
			// On the ground only 60% of the spin about the right axis is kept.
			body.angularVelocity -= rollspeed * transform.right;
			body.angularVelocity += rollspeed * transform.right * 0.6f;//ground friction
		}
		body.angularVelocity *= 0.95f;

		Vector3 upvector = transform.up;
		// Angle between the plane's up and world up; past 60 degrees, spin about the horizontal
		// axis Cross(world up, up) is reduced by 10% of its positive part.
		float angle = Mathf.Acos(upvector.y);
		float maxangle = 70f * Mathf.Deg2Rad;
		float minangle = 60f * Mathf.Deg2Rad;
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
		// leaning the same horizontal way, and forward made perpendicular to it.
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

		// Keeps 85% of the previous value each step, moving 15% toward the roll input.
		graphicControlRot = Mathf.Lerp(_Controls.X, graphicControlRot, 0.85f);
		saleRotPoint.localRotation = Quaternion.AngleAxis(graphicControlRot * 10f, Vector3.forward);

		Animation anim = GetComponent<Animation>();
		anim["Idle"].speed = 0;
		// Maps roll -1..1 to animation time 1..0, with centre at 0.5.
		anim["Idle"].normalizedTime = (-graphicControlRot + 1f) * 0.5f;
			
		if (transform.position.y < 1f)
		{
			_manager.EventFailed();
		}
		OnGround = false;
	}

	private void UpdateWheels(int wheel)
	{
		// Casts from 0.6 ahead of the centre to a wheel point 1.45 down and 0.9 to one side; wheel
		// 1 takes the other side.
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
			// The spring grows with how far the ray is blocked. Example: ray length is about 1.71,
			// so a hit at 1.2 gives about 25.
			float force = (diff.magnitude - hit.distance) * 50f;

			Rigidbody body = GetComponent<Rigidbody>();

			float linearforce = 10f * Vector3.Dot(body.GetPointVelocity(end), diff.normalized);

			if (linearforce < 0)
			{
				// The point moving back along the ray weakens the push, but never below zero;
				// movement into the ray adds nothing.
				linearforce = Mathf.Clamp(linearforce, -force, 0f);
				force += linearforce;
			}

			body.AddForceAtPosition(force * transform.up, end);
		}
		Debug.DrawLine(start, end, Color.black);
	}
}
