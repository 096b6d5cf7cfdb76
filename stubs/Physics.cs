// Stand-in for the Unity engine's physics: a plain rigid body (a sphere of `radius` for contact)
// integrated each fixed step, static world-aligned box colliders, ray, sphere-cast and overlap
// queries, layers and collision messages. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		/// <summary>
		/// Unity's built-in Default and Water layers, and the game's own Player and LandingZone.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			switch (layerName)
			{
				case "Default": return 0;
				case "Water": return 4;
				case "Player": return 8;
				case "LandingZone": return 9;
				default: return -1;
			}
		}
	}

	public class Collider : Behaviour
	{
	}

	/// <summary>
	/// A static box in world axes: centre and size scaled by the object's scale, rotation ignored.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal Vector3 Min(float grow)
		{
			return Centre() - Half() - Vector3.one * grow;
		}

		internal Vector3 Max(float grow)
		{
			return Centre() + Half() + Vector3.one * grow;
		}

		Vector3 Centre()
		{
			return transform.position + Vector3.Scale(transform.lossyScale, center);
		}

		Vector3 Half()
		{
			Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}

		internal Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 min = Min(0);
			Vector3 max = Max(0);
			return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
		}
	}

	public struct RaycastHit
	{
		public float distance;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Vector3 impulse;
		public ContactPoint[] contacts;
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		public Vector3 angularVelocity;

		/// <summary>
		/// The stand-in's own: the inertia about the body's axes, and the radius of the sphere that
		/// meets colliders.
		/// </summary>
		public Vector3 inertiaTensor = Vector3.one;
		public float radius = 0.5f;

		Vector3 force;
		Vector3 torque;
		internal readonly HashSet<Collider> touching = new HashSet<Collider>();

		public Vector3 position
		{
			get { return transform.position; }
		}

		public Vector3 worldCenterOfMass
		{
			get { return transform.position; }
		}

		public void AddForce(Vector3 f)
		{
			force += f;
		}

		public void AddTorque(Vector3 t)
		{
			torque += t;
		}

		public void AddForceAtPosition(Vector3 f, Vector3 point)
		{
			force += f;
			torque += Vector3.Cross(point - worldCenterOfMass, f);
		}

		public Vector3 GetPointVelocity(Vector3 point)
		{
			return velocity + Vector3.Cross(angularVelocity, point - worldCenterOfMass);
		}

		internal void Integrate(float dt)
		{
			velocity += (force / mass + Physics.gravity) * dt;
			Quaternion rot = transform.rotation;
			Vector3 local = Quaternion.Inverse(rot) * torque;
			angularVelocity += rot * new Vector3(local.x / inertiaTensor.x, local.y / inertiaTensor.y, local.z / inertiaTensor.z) * dt;
			transform.position += velocity * dt;
			Vector3 w = angularVelocity * (0.5f * dt);
			Quaternion spin = new Quaternion(w.x, w.y, w.z, 0) * rot;
			transform.rotation = new Quaternion(rot.x + spin.x, rot.y + spin.y, rot.z + spin.z, rot.w + spin.w).normalized;
			force = Vector3.zero;
			torque = Vector3.zero;
		}
	}

	public static class Physics
	{
		internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

		static List<BoxCollider> Boxes(int layerMask)
		{
			return Engine.Live<BoxCollider>().FindAll(b => b.enabled && (layerMask & (1 << b.gameObject.layer)) != 0);
		}

		/// <summary>
		/// Moves every body, pushes it out of the boxes it entered, takes the velocity into their
		/// surface away and sends OnCollisionEnter on first contact and OnCollisionStay each step.
		/// </summary>
		internal static void Step(float dt)
		{
			List<BoxCollider> boxes = Boxes(-1);
			foreach (Rigidbody body in Engine.Live<Rigidbody>())
			{
				body.Integrate(dt);
				List<Collision> hits = new List<Collision>();
				foreach (BoxCollider box in boxes)
				{
					Vector3 c = body.transform.position;
					Vector3 q = box.ClosestPoint(c);
					Vector3 n = c - q;
					float dist = n.magnitude;
					if (dist > body.radius + 0.01f)
					{
						body.touching.Remove(box);
						continue;
					}
					float depth = body.radius - dist;
					if (dist > 1e-5f)
					{
						n = n / dist;
					}
					else
					{
						n = OutOfBox(box, c, out float gap);
						depth = body.radius + gap;
					}
					if (depth > 0)
					{
						body.transform.position = c + n * depth;
					}
					float into = Vector3.Dot(body.velocity, n);
					Vector3 impulse = Vector3.zero;
					if (into < 0)
					{
						body.velocity -= into * n;
						impulse = -into * body.mass * n;
					}
					Collision hit = new Collision { impulse = impulse, contacts = new[] { new ContactPoint { point = body.transform.position - n * body.radius, normal = n } } };
					if (body.touching.Add(box))
					{
						Engine.SendToObject(body.gameObject, "OnCollisionEnter", hit);
					}
					hits.Add(hit);
				}
				foreach (Collision hit in hits)
				{
					Engine.SendToObject(body.gameObject, "OnCollisionStay", hit);
				}
			}
		}

		/// <summary>
		/// For a centre inside the box: the face nearest to it, as a normal, and its distance.
		/// </summary>
		static Vector3 OutOfBox(BoxCollider box, Vector3 c, out float dist)
		{
			Vector3 min = box.Min(0);
			Vector3 max = box.Max(0);
			float[] gaps = { max.x - c.x, c.x - min.x, max.y - c.y, c.y - min.y, max.z - c.z, c.z - min.z };
			Vector3[] normals = { Vector3.right, -Vector3.right, Vector3.up, Vector3.down, Vector3.forward, -Vector3.forward };
			int best = 0;
			for (int i = 1; i < 6; i++)
			{
				if (gaps[i] < gaps[best])
				{
					best = i;
				}
			}
			dist = gaps[best];
			return normals[best];
		}

		/// <summary>
		/// The nearest box, grown by radius, that the ray enters within maxDistance; boxes that hold
		/// the origin are passed over.
		/// </summary>
		static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (BoxCollider box in Boxes(layerMask))
			{
				Vector3 min = box.Min(radius);
				Vector3 max = box.Max(radius);
				float near = 0;
				float far = float.MaxValue;
				bool inside = true;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = axis == 0 ? origin.x : (axis == 1 ? origin.y : origin.z);
					float v = axis == 0 ? d.x : (axis == 1 ? d.y : d.z);
					float lo = axis == 0 ? min.x : (axis == 1 ? min.y : min.z);
					float hi = axis == 0 ? max.x : (axis == 1 ? max.y : max.z);
					inside &= o > lo && o < hi;
					if (Math.Abs(v) < 1e-9f)
					{
						miss = o < lo || o > hi;
						continue;
					}
					float t1 = (lo - o) / v;
					float t2 = (hi - o) / v;
					if (t1 > t2)
					{
						(t1, t2) = (t2, t1);
					}
					near = Math.Max(near, t1);
					far = Math.Min(far, t2);
					miss = near > far;
				}
				if (!miss && !inside && near <= best)
				{
					best = near;
					found = true;
					hit = new RaycastHit { distance = near };
				}
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			return Cast(origin, 0, direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			return Cast(origin, 0, direction, out RaycastHit hit, maxDistance, layerMask);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			return Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = -1)
		{
			return Boxes(layerMask).Exists(b => (b.ClosestPoint(position) - position).magnitude <= radius);
		}
	}
}
