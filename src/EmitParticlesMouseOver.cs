/*
 * Turns the particle emitter on while the mouse is over the object's collider or inside
 * screenArea, but only once unskippableTime seconds have passed since Awake.
 */
using UnityEngine;

[AddComponentMenu("Particles/Emit Particles Mouse Over")]
[RequireComponent(typeof(ParticleEmitter))]
public class EmitParticlesMouseOver : MonoBehaviour {
	
	public float unskippableTime;
	public Rect screenArea;	// in GUI coordinates, for a GUI button with no collider
	
	bool over;
	float awakeTime;
	
	void Awake() {
		awakeTime = Time.time;
	}
	
	void OnMouseEnter() {
		over = true;
	}
	
	void OnMouseExit() {
		over = false;
	}
	
	void Update() {
		Vector2 mouse = Input.mousePosition;
		// Input.mousePosition counts y up from the bottom, while GUI rectangles count down from
		// the top, so y is flipped before the test.
		mouse.y = Screen.height - mouse.y;
		bool hover = over || screenArea.Contains(mouse);
		particleEmitter.emit = hover && Time.time - awakeTime >= unskippableTime;
	}
}
