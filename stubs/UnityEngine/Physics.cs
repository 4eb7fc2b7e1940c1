// Stand-in for Unity's engine (not Unity): Colliders as axis-aligned boxes (rotation ignored), rays and raycasts, and a Rigidbody moved by its velocity.
namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Vector3 center = Vector3.zero, size = Vector3.one;

		internal bool Live { get { return enabled && !destroyed && go.activeSelf && !go.IsPrefab; } }

		/// <summary>
		/// The box takes its size straight from size and ignores the transform's scale as well as
		/// its rotation. Unity's BoxCollider bounds grow and shrink with scale.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position + center, size); } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			Bounds b = bounds;
			Vector3 lo = b.min, hi = b.max;
			float enter = 0, exit = distance;
			int axis = -1;
			for (int i = 0; i < 3; i++) {
				float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
				float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
				float l = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, h = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (d == 0) {
					if (o < l || o > h) return false;
					continue;
				}
				float t1 = (l - o) / d, t2 = (h - o) / d;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > enter) { enter = t1; axis = i; }
				if (t2 < exit) exit = t2;
				if (enter > exit) return false;
			}
			if (axis < 0) return false;
			hitInfo.distance = enter;
			hitInfo.point = ray.GetPoint(enter);
			hitInfo.collider = this;
			Vector3 n = Vector3.zero;
			float sign = (axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z) > 0 ? -1 : 1;
			if (axis == 0) n.x = sign; else if (axis == 1) n.y = sign; else n.z = sign;
			hitInfo.normal = n;
			return true;
		}
	}

	public class BoxCollider : Collider { }

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (Component c in Engine.comps) {
				Collider col = c as Collider;
				RaycastHit h;
				if (col != null && col.Live && col.Raycast(ray, out h, distance) && (!any || h.distance < hitInfo.distance)) {
					hitInfo = h;
					any = true;
				}
			}
			return any;
		}

		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) {
			if (ignore) Engine.ignored.Add(Engine.PairKey(a, b));
			else Engine.ignored.Remove(Engine.PairKey(a, b));
		}
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public float mass = 1;
		public bool useGravity = true, isKinematic;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// The force is added even when isKinematic is set. Unity ignores forces on kinematic
		/// bodies.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) {
			if (mode == ForceMode.Force) force = force * (Time.fixedDeltaTime / mass);
			else if (mode == ForceMode.Acceleration) force = force * Time.fixedDeltaTime;
			else if (mode == ForceMode.Impulse) force = force / mass;
			velocity = velocity + force;
		}

		void FixedUpdate() {
			if (isKinematic) return;
			if (useGravity) velocity = velocity + new Vector3(0, -9.81f, 0) * Time.deltaTime;
			// The body moves straight through colliders because nothing here checks for contacts.
			// Unity's physics would stop it on contact.
			transform.position = transform.position + velocity * Time.deltaTime;
		}
	}
}
