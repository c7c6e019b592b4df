// Stand-in of Unity's physics: bodies and colliders keep their fields; no simulation, no world geometry.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		private Vector3 _velocity, _angularVelocity;
		private bool _sleeping;

		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public bool freezeRotation { get; set; }

		public Vector3 velocity
		{
			get { return _velocity; }
			set { _velocity = value; if (value != Vector3.zero) _sleeping = false; }
		}
		public Vector3 angularVelocity
		{
			get { return _angularVelocity; }
			set { _angularVelocity = value; if (value != Vector3.zero) _sleeping = false; }
		}
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>
		/// Velocity changes at once by force × fixedDeltaTime ÷ mass (force 10, step 0.02, mass 2
		/// adds 0.1), while Unity applies the force during the next physics step.
		/// </summary>
		public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * Time.fixedDeltaTime / mass; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
		public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque * Time.fixedDeltaTime / mass; }
		public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.rotation * torque); }

		public void Sleep() { _velocity = Vector3.zero; _angularVelocity = Vector3.zero; _sleeping = true; }
		public bool IsSleeping() { return _sleeping; }
		public void WakeUp() { _sleeping = false; }
	}

	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public Bounds bounds
		{
			get
			{
				Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
				for (int i = 0; i < 8; i++)
				{
					var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
					var w = transform.TransformPoint(LocalCenter + Vector3.Scale(corner, LocalSize));
					lo = Vector3.Min(lo, w); hi = Vector3.Max(hi, w);
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.zero; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return Vector3.one * (2f * radius); } }
	}

	public class CharacterController : Collider
	{
	}

	public struct ContactPoint
	{
		public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
		{
			this.point = point; this.normal = normal; this.thisCollider = thisCollider; this.otherCollider = otherCollider;
		}

		public Vector3 point { get; }
		public Vector3 normal { get; }
		public Collider thisCollider { get; }
		public Collider otherCollider { get; }
	}

	public class Collision
	{
		public Collision(GameObject other, Vector3 relativeVelocity, ContactPoint[] contacts)
		{
			gameObject = other;
			collider = other.GetComponent<Collider>();
			rigidbody = other.GetComponent<Rigidbody>();
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts ?? new ContactPoint[0];
		}

		public GameObject gameObject { get; }
		public Collider collider { get; }
		public Rigidbody rigidbody { get; }
		public Vector3 relativeVelocity { get; }
		public ContactPoint[] contacts { get; }
	}

	public struct RaycastHit
	{
		public float distance { get; set; }
	}

	public static class Physics
	{
		private static readonly HashSet<(int, int)> _ignoredLayers = new HashSet<(int, int)>();

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		/// <summary>
		/// This always reports no hit, unlike Unity, which tests the ray against the scene's
		/// colliders.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		/// <summary>
		/// The layer pair is only recorded, since nothing here simulates contacts, while Unity
		/// makes colliders on those layers ignore each other.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2) { _ignoredLayers.Add(layer1 <= layer2 ? (layer1, layer2) : (layer2, layer1)); }
	}
}
