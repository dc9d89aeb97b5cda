// Engine stand-in: plain physics. Boxes for ray casts, rigid bodies that move by their velocity,
// and the collision record that a host hands to OnCollisionEnter. No physics engine.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public struct Ray
	{
		public Vector3 origin;
		Vector3 dir;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
		public Vector3 GetPoint(float distance) { return origin + dir * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		/// <summary>The collider's box in its object's space.</summary>
		internal virtual Vector3 BoxCenter { get { return Vector3.zero; } }
		internal virtual Vector3 BoxSize { get { return Vector3.one; } }

		/// <summary>Slab test of the ray against the box, in the object's space.</summary>
		internal bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 s = transform.lossyScale;
			Vector3 o = inv * (ray.origin - transform.position) - Vector3.Scale(BoxCenter, s);
			Vector3 d = inv * ray.direction;
			Vector3 half = Vector3.Scale(BoxSize, s) * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 n = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float ha = Math.Abs(axis == 0 ? half.x : axis == 1 ? half.y : half.z);
				if (Math.Abs(da) < 1e-8f)
				{
					if (oa < -ha || oa > ha) return false;
					continue;
				}
				float t1 = (-ha - oa) / da, t2 = (ha - oa) / da;
				float sign = -1;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sign = 1; }
				if (t1 > near)
				{
					near = t1;
					n = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
				}
				far = Math.Min(far, t2);
				if (near > far) return false;
			}
			float dist = near >= 0 ? near : far >= 0 ? 0 : -1;
			if (dist < 0 || dist > maxDistance) return false;
			hit.collider = this;
			hit.distance = dist;
			hit.point = ray.GetPoint(dist);
			hit.normal = near >= 0 ? transform.rotation * n : -ray.direction;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 BoxCenter { get { return center; } }
		internal override Vector3 BoxSize { get { return size; } }
	}

	/// <summary>
	/// This collider is hit as a unit box in ray casts and has no Move here, while Unity's
	/// CharacterController is a capsule that moves with Move.
	/// </summary>
	public class CharacterController : Collider { }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public bool isKinematic;
		public Vector3 velocity;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity = velocity + force / mass * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime);
		}
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
		/// <summary>
		/// The position is ignored here, so no torque is applied, unlike Unity.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }

		internal override void EngineStep(float dt)
		{
			// There is no gravity, drag or collision response here, while a Unity rigid body falls
			// under gravity by default.
			if (!isKinematic) transform.position = transform.position + velocity * dt;
		}
	}

	/// <summary>A contact, made from the other collider, as the host hands it to the scripts.</summary>
	public class Collision
	{
		public Collider collider;
		public Collision(Collider other) { collider = other; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, DefaultRaycastLayers); }
		/// <summary>The nearest enabled collider of an active object on a layer of the mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (GameObject g in Scene.Objects)
			{
				if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (Component c in g.Components)
					if (c is Collider col && col.enabled && col.Raycast(ray, out RaycastHit h, maxDistance) && (!found || h.distance < hit.distance))
					{
						hit = h;
						found = true;
					}
			}
			return found;
		}
	}
}
