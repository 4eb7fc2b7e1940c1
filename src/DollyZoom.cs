/*
 * Eases the camera from its starting position, rotation and field of view toward a target
 * transform's pose and a target angle, using time summed over fixed steps.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class DollyZoom : MonoBehaviour {
		
		public Transform dollyToThisPoint;
		public float dollyOverSeconds;
		public float zoomToThisAngle;
		public float zoomOverSeconds;
		
		private Vector3 initialPosition;
		private Quaternion initialRotation;
		private float initialZoom;
		
		private float elapsed;
		
		/// <summary>
		/// The start values are captured once, so each step blends from them rather than from the
		/// current pose.
		/// </summary>
		void Awake(){
				initialPosition = transform.position;
				initialRotation = transform.rotation;
				initialZoom = camera.fieldOfView;
		}
		
		void FixedUpdate () {
				elapsed += Time.fixedDeltaTime;
				
				// Position and rotation share the dolly duration, while field of view uses its
				// own.
				camera.transform.position = Vector3.Lerp(initialPosition, dollyToThisPoint.position, Mathfx.SmoothStep01(elapsed/dollyOverSeconds));
				camera.transform.rotation = Quaternion.Slerp(initialRotation, dollyToThisPoint.rotation, Mathfx.SmoothStep01(elapsed/dollyOverSeconds));
				camera.fieldOfView = Mathf.Lerp(initialZoom, zoomToThisAngle, Mathfx.SmoothStep01(elapsed/zoomOverSeconds));
		}
}
