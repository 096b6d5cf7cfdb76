/*
 * Applies arcade flight forces to the object's Rigidbody on each physics step. The nested Controls
 * class reads the input axes. If a PlaneAI component was found in Start, its values overwrite the
 * player's input. FixedUpdate scales pitch and roll by forward speed, then adds thrust, lift, drag
 * and damping. UpdateWheels casts a ray toward one of two wheel points and pushes upward like a
 * spring when the ray hits something.
 */
using UnityEngine;

public class AirPlane : MonoBehaviour
{
	public class Controls
	{
		public float thrust;

		public float X;

		public float Y;

		public void Update()
		{
			// Fire1 is read as an axis for thrust, and the vertical and horizontal axes are
			// negated before they become pitch (Y) and roll (X).
			thrust = Input.GetAxis("Fire1");
			Y = -Input.GetAxis("Vertical");
			X = -Input.GetAxis("Horizontal");
		}
	}

	private PlaneAI _AI;

	private Controls _Controls = new Controls();

	private void Start()
	{
		_AI = GetComponent<PlaneAI>();
	}

	private void FixedUpdate()
	{
		_Controls.Update();
		// Player input is read first and then replaced when a PlaneAI exists; UpdateInput is
		// called once for each of the three values.
		if (_AI)
		{
			_Controls.thrust = _AI.UpdateInput().thrust;
			_Controls.X = _AI.UpdateInput().X;
			_Controls.Y = _AI.UpdateInput().Y;
		}
		Rigidbody body = GetComponent<Rigidbody>();
		// Forward speed times 0.025 is clamped to 0.1..1 and then squared: at 20 units/s it gives
		// 0.5 and then 0.25, at 4 or below it gives 0.01, and at 40 or above it gives 1.
		float speedfactor = Vector3.Dot(body.velocity, transform.forward) * 0.025f;
		speedfactor = Mathf.Clamp(speedfactor, 0.1f, 1f);
		speedfactor *= speedfactor;
		float thrustforce = _Controls.thrust * 10f;
		float pitchforce = _Controls.Y * 4f * speedfactor;
		float rollforce = _Controls.X * 8f * speedfactor;
		// Thrust fades linearly with total speed: full at rest, half at 50, zero at 100 and
		// reversed above that.
		thrustforce *= (100f - body.velocity.magnitude) / 100f;
		Vector3 thrust = transform.forward * thrustforce;
		body.AddForce(thrust);
		// Nose-down (negative) pitch input is halved.
		if (pitchforce < 0f)
		{
			pitchforce *= 0.5f;
		}
		// Pitch force is applied 5 units behind the body's position, so it acts as a tail moment.
		body.AddForceAtPosition(-pitchforce * transform.up, body.transform.position - 5f * transform.forward);
		body.AddTorque(transform.forward * rollforce);
		Vector3 rollDamping = -0.21f * transform.right * Vector3.Dot(transform.right, body.velocity);
		body.AddForceAtPosition(rollDamping, body.transform.position - 5f * transform.forward);
		Vector3 brakeForce = -0.21f * transform.up * Vector3.Dot(transform.up, body.velocity);
		body.AddForceAtPosition(brakeForce, body.transform.position - 5f * transform.forward);
		// Example: at 20 units/s forward with no pitch, lift is 0.25 × 20 = 5; the result is
		// clamped to 0..10.
		float liftforce = 0.25f * Vector3.Dot(transform.forward, body.velocity);
		liftforce -= pitchforce;
		liftforce = Mathf.Clamp(liftforce, 0f, 10f);
		body.AddForce(liftforce * transform.up);
		Vector3 forceonup = -1.5f * transform.up * Vector3.Dot(body.velocity, transform.up);
		body.AddForce(forceonup);
		Vector3 sideForce = -0.8f * transform.right * Vector3.Dot(body.velocity, transform.right);
		body.AddForceAtPosition(sideForce, transform.position + transform.up);
		// Counter-torque against the current spin, in addition to the 0.95 damping below.
		body.AddTorque((-body.angularVelocity) * 1.75f);
		body.AddForce((-body.velocity) * 0.0001f);
		// Damping on top of the torque above keeps spin from building up step to step.
		body.angularVelocity *= 0.95f;
	}

	private void UpdateWheels(int wheel)
	{
		// The ray starts at the body's position and ends at a wheel point below and to one side;
		// wheel 1 mirrors that point to the other side.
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
			// Compression is the unused ray length times 50; a velocity toward the ground along
			// the ray reduces the force, but never below zero.
			float force = (diff.magnitude - hit.distance) * 50f;
			Rigidbody body = GetComponent<Rigidbody>();
			float linearforce = 10f * Vector3.Dot(body.GetPointVelocity(end), diff.normalized);
			if (linearforce < 0f)
			{
				linearforce = Mathf.Clamp(linearforce, -force, 0f);
				force += linearforce;
			}
			body.AddForceAtPosition(force * transform.up, end);
		}
		Debug.DrawLine(start, end, Color.black);
	}
}
