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
			thrust = Input.GetAxis("Fire1");
			Y = 0f - Input.GetAxis("Vertical");
			X = 0f - Input.GetAxis("Horizontal");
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
		// When a PlaneAI is attached, its input overrides the stick values read just above.
		if ((bool)_AI)
		{
			_Controls.thrust = _AI.UpdateInput().thrust;
			_Controls.X = _AI.UpdateInput().X;
			_Controls.Y = _AI.UpdateInput().Y;
		}
		Rigidbody component = GetComponent<Rigidbody>();
		// Forward speed scaled so 40 units/s reaches 1; clamped to 0.1..1 then squared, so control
		// authority ranges 0.01..1 (e.g. 20 units/s gives 0.5, squared 0.25).
		float num = Vector3.Dot(component.velocity, base.transform.forward) * 0.025f;
		num = Mathf.Clamp(num, 0.1f, 1f);
		num *= num;
		float num2 = _Controls.thrust * 10f;
		float num3 = _Controls.Y * 4f * num;
		float num4 = _Controls.X * 8f * num;
		// Thrust fades linearly with total speed: full at rest, zero at 100 units/s, and reverses
		// above that.
		num2 *= (100f - component.velocity.magnitude) / 100f;
		Vector3 force = base.transform.forward * num2;
		component.AddForce(force);
		// Negative pitch input is halved, so pitching one way is weaker than the other.
		if (num3 < 0f)
		{
			num3 *= 0.5f;
		}
		// Pitch force is applied 5 units behind the centre, so it turns the nose as well as
		// pushing.
		component.AddForceAtPosition((0f - num3) * base.transform.up, component.transform.position - 5f * base.transform.forward);
		component.AddTorque(base.transform.forward * num4);
		Vector3 force2 = -0.21f * base.transform.right * Vector3.Dot(base.transform.right, component.velocity);
		component.AddForceAtPosition(force2, component.transform.position - 5f * base.transform.forward);
		Vector3 force3 = -0.21f * base.transform.up * Vector3.Dot(base.transform.up, component.velocity);
		component.AddForceAtPosition(force3, component.transform.position - 5f * base.transform.forward);
		// Lift grows with forward speed, minus the pitch term, and is kept within 0..10 so it
		// never pushes down.
		float num5 = 0.25f * Vector3.Dot(base.transform.forward, component.velocity);
		num5 -= num3;
		num5 = Mathf.Clamp(num5, 0f, 10f);
		component.AddForce(num5 * base.transform.up);
		Vector3 force4 = -1.5f * base.transform.up * Vector3.Dot(component.velocity, base.transform.up);
		component.AddForce(force4);
		Vector3 force5 = -0.8f * base.transform.right * Vector3.Dot(component.velocity, base.transform.right);
		component.AddForceAtPosition(force5, base.transform.position + base.transform.up);
		component.AddTorque((-component.angularVelocity) * 1.75f);
		component.AddForce((-component.velocity) * 0.0001f);
		// Damping on top of the torque above keeps spin from building up step to step.
		component.angularVelocity *= 0.95f;
	}

	/// <summary>
	/// Wheel 1 uses the opposite side offset; any other value takes the default side.
	/// </summary>
	private void UpdateWheels(int wheel)
	{
		Vector3 vector = base.transform.position + -0.6f * -base.transform.forward;
		Vector3 vector2 = base.transform.position + 1.45f * -base.transform.up + 0.9f * -base.transform.right + -0.6f * -base.transform.forward;
		if (wheel == 1)
		{
			vector2 = base.transform.position + 1.45f * -base.transform.up + -0.9f * -base.transform.right + -0.6f * -base.transform.forward;
		}
		Vector3 vector3 = vector2 - vector;
		RaycastHit hitInfo;
		if (Physics.Raycast(vector, vector3, out hitInfo, vector3.magnitude))
		{
			// Spring force is 50 per unit of compression along the ray.
			float num = (vector3.magnitude - hitInfo.distance) * 50f;
			Rigidbody component = GetComponent<Rigidbody>();
			float num2 = 10f * Vector3.Dot(component.GetPointVelocity(vector2), vector3.normalized);
			// Only velocity of one sign is damped, and by no more than the spring force, so the
			// total never changes sign.
			if (num2 < 0f)
			{
				num2 = Mathf.Clamp(num2, 0f - num, 0f);
				num += num2;
			}
			component.AddForceAtPosition(num * base.transform.up, vector2);
		}
		Debug.DrawLine(vector, vector2, Color.black);
	}
}
