// Stand-in for Unity's engine (not Unity): Camera, a perspective view from its transform onto a Screen.width x Screen.height screen (origin bottom left).
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
		public float depth;

		/// <summary>
		/// Prefers a usable camera named "Main Camera", else the first usable one. Unity returns
		/// the first enabled camera tagged MainCamera, or null if there is none.
		/// </summary>
		public static Camera main {
			get {
				Camera first = null;
				foreach (Component c in Engine.comps) {
					Camera cam = c as Camera;
					if (cam == null || cam.destroyed || !cam.isEnabled || !cam.go.activeSelf || cam.go.IsPrefab) continue;
					if (cam.name == "Main Camera") return cam;
					if (first == null) first = cam;
				}
				return first;
			}
		}
		public static Camera mainCamera { get { return main; } }

		public float aspect { get { return Screen.width / (float)Screen.height; } }
		float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180); } }

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float th = TanHalf;
			return new Vector3(0.5f + v.x / (v.z * th * aspect) * 0.5f, 0.5f + v.y / (v.z * th) * 0.5f, v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			float th = TanHalf;
			Vector3 local = new Vector3((v.x - 0.5f) * 2 * th * aspect * v.z, (v.y - 0.5f) * 2 * th * v.z, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) {
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}

		public Ray ScreenPointToRay(Vector3 s) {
			Vector3 near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			return new Ray(near, near - transform.position);
		}
	}
}
