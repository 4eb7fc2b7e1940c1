using UnityEngine;

public class Audio {
	public static AudioSource PlayClipAtPoint (AudioClip clip, Vector3 position, float volume) {
		GameObject go = new GameObject ("One shot audio");
		go.transform.position = position;
		AudioSource source = go.AddComponent (typeof(AudioSource)) as AudioSource;
		source.clip = clip;
		source.volume = volume;
		source.Play();
		// The object is destroyed after the clip's length in seconds, so playback finishes first.
		Object.Destroy (go, clip.length);
		return source;
	}
	
	public static AudioSource PlayClipAtPoint (AudioClip clip, Vector3 position) {
		return PlayClipAtPoint (clip, position, 1.0f);
	}
}

[ AddComponentMenu("Audio/Mute")]
public class AudioSettings : MonoBehaviour {
	public static bool musicEnabled = true;
	public bool mute;
	
	private bool previousToggle;
	
	void Update ()
	{
		// Volume is written only when the toggle changes, so other code can set
		// AudioListener.volume in between.
		if(mute!= previousToggle)
		{
			AudioListener.volume = mute ? 0.0f : 1.0f;			
		}
		previousToggle = mute;
	}
}

public class CameraFacingBillboard : MonoBehaviour {
 	// Update is called once per frame
 	void Update () {
        // The billboard looks along the camera's backward direction with the camera's up, so it
        // faces the camera and stays upright on screen.
        transform.LookAt(transform.position +
			Camera.main.transform.rotation * Vector3.back,
			Camera.main.transform.rotation * Vector3.up);
    }
}

[AddComponentMenu("Camera/Distance Mesh Culler")]
public class DistanceMeshCuller : MonoBehaviour {
	
	public float cullingRange = 150f;  //the distance in which the mesh is no longer visible at all
	public float lowPolyRange = 100f;  //the distance in which the alternate lowpoly mesh is used
	public MeshRenderer optionalLowPolyMesh;  //the object for the lowpoly mesh that gets shown.
	private float sqrCullingRange;
	private float sqrLowPolyRange;
	
	/// <summary>
	/// Squared ranges are cached once, so later changes to the range fields have no effect until
	/// Start runs again.
	/// </summary>
	private void Start () {
		// Squared values let distances be compared without a square root, e.g. 150 becomes 22500.
		sqrCullingRange = cullingRange*cullingRange;
		sqrLowPolyRange = lowPolyRange*lowPolyRange;
	}
	
	private void LateUpdate () {
		float sqrDist = (Camera.main.transform.position - transform.position).sqrMagnitude;
	
		// Culling is checked first, so if lowPolyRange is at or above cullingRange the low-poly
		// mesh is never shown.
		if (sqrDist > sqrCullingRange) {  //if past max viewing range
			renderer.enabled = false;                 //don't draw
			if (optionalLowPolyMesh) {                //but if there's a low mesh
				optionalLowPolyMesh.enabled = false;    //don't draw that either
			}
		}else if(optionalLowPolyMesh){  //okay so we should be rendering something now, is there a LOD mesh to deal with?
			
			if (sqrDist > sqrLowPolyRange){  //if we're getting into the range where lowpoly would look fine
				optionalLowPolyMesh.enabled = true; //enable lowpoly
				renderer.enabled = false;                 //don't draw this mesh
			}else{
				optionalLowPolyMesh.enabled = false; //disable lowpoly
				renderer.enabled = true;                 //draw this mesh
			}		
		}else{                           //is there a lod thing to handle?
			renderer.enabled = true;   //no just draw this high poly mesh
		}
	}
	
	
	void OnDrawGizmosSelected () {
		// Display the circle around the culling range
		Draw.circle (transform.position, cullingRange, Color.red);
		if (optionalLowPolyMesh) {
			Draw.circle (transform.position, lowPolyRange, Color.yellow);
		}
	}
}

public class RecursiveHide : MonoBehaviour {
	
	[ContextMenu ("Hide")]
	public void Hide(){
		foreach (Renderer r in GetRenderers()) {
			r.enabled = false;
		}
	}
	
	[ContextMenu ("Show")]
	public void Show(){
		foreach (Renderer r in GetRenderers()) {
			r.enabled = true;
		}
	}
	
	private Renderer[] GetRenderers(){
		// Passing true also collects renderers on inactive children, as well as this object's own.
		Component[] c = GetComponentsInChildren(typeof(Renderer),true);
		return System.Array.ConvertAll<Component,Renderer>(c,c2=>((Renderer)c2) );	
	}
	
}
