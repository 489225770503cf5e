// Part of the stand-in for the Unity engine: rays against box colliders, and rigid bodies moved each fixed step.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Direction;
		public Vector3 origin;
		public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + m_Direction * distance;
		public override string ToString() => $"Origin: {origin}, Dir: {m_Direction}";
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		public Vector3 point, normal;
		public float distance;
		public Transform transform => m_Collider != null ? m_Collider.transform : null;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		/// <summary>Entry distance along a normalized ray; a ray starting inside does not hit, as in Unity.</summary>
		internal abstract bool Intersect(Ray ray, out float t, out Vector3 normal);
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			if (!Intersect(ray, out var t, out var n) || t > maxDistance) return false;
			hitInfo = new RaycastHit { m_Collider = this, point = ray.GetPoint(t), normal = n, distance = t };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override bool Intersect(Ray ray, out float t, out Vector3 normal)
		{
			t = 0; normal = default;
			var tr = transform;
			var lo = tr.InverseTransformPoint(ray.origin);
			var ld = tr.InverseTransformPoint(ray.origin + ray.direction) - lo;
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			if (lo.x > min.x && lo.x < max.x && lo.y > min.y && lo.y < max.y && lo.z > min.z && lo.z < max.z) return false;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1; float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ld[i]) < 1e-12f) { if (lo[i] < min[i] || lo[i] > max[i]) return false; continue; }
				float t1 = (min[i] - lo[i]) / ld[i], t2 = (max[i] - lo[i]) / ld[i], s = -1;
				if (t1 > t2) { var x = t1; t1 = t2; t2 = x; s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0) return false;
			t = tmin;
			var n = Vector3.zero; n[axis] = sign;
			var ls = tr.lossyScale;
			normal = (tr.rotation * new Vector3(n.x / ls.x, n.y / ls.y, n.z / ls.z)).normalized;
			return true;
		}
	}

	/// <summary>
	/// ForceMode.VelocityChange is absent from this stub, unlike Unity, which also offers it for a
	/// change of velocity that ignores mass.
	/// </summary>
	public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }

	/// <summary>Each fixed step: forces change velocity (force / mass * dt), gravity if useGravity, velocity moves the transform.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f;
		public bool useGravity = true, isKinematic;
		Vector3 m_accel, m_dv;
		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: m_accel += force / mass; break;
				case ForceMode.Acceleration: m_accel += force; break;
				case ForceMode.Impulse: m_dv += force / mass; break;
			}
		}
		/// <summary>
		/// Velocity only moves the transform: there is no drag, no collision response and no
		/// interpolation, so unlike a Unity Rigidbody a body here passes through colliders.
		/// </summary>
		internal void Integrate(float dt)
		{
			if (!isKinematic)
			{
				velocity += m_accel * dt + m_dv;
				if (useGravity) velocity += Physics.gravity * dt;
				var tr = transform;
				tr.position += velocity * dt;
				var w = angularVelocity.magnitude;
				if (w > 0) tr.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * tr.rotation;
			}
			m_accel = m_dv = Vector3.zero;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		/// <summary>Nearest enabled box collider on an active scene object whose layer is in the mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			if (ray.direction.sqrMagnitude == 0) return false;
			bool any = false;
			foreach (var c in World.ActiveComponents<Collider>())
			{
				if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				if (c.Raycast(ray, out var h, maxDistance) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
			}
			return any;
		}
	}
}
