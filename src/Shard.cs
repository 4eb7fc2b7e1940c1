/*
 * A pickup that plays its settle and lift clips in turn, then loops a hover clip and registers for
 * cleanup. Touching the player plays a sound, emits one particle and destroys parentObject, which
 * Cleanup also does.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/Shard")]
public class Shard : MonoBehaviour, ICleanup {
	
	public AudioClip pickupClip;
	public Animation anim;
	public AnimationClip flip_settleAnim;
	public AnimationClip liftAnim;
	public AnimationClip hoverAnim;
	public GameObject parentObject;
	public ParticleEmitter particleSystemPrefab;
	
	IEnumerator Start()
	{
		anim.PlayQueued(flip_settleAnim.name);
		yield return new WaitForSeconds(flip_settleAnim.length);
		anim.PlayQueued(liftAnim.name);
		yield return new WaitForSeconds(liftAnim.length);
		anim[hoverAnim.name].enabled = true;
		anim[hoverAnim.name].weight = 1;
		anim[hoverAnim.name].wrapMode = WrapMode.Loop;
		// Registration happens only after both clips finish, so a shard picked up earlier is never
		// registered.
		TimeManager.RegisterCleanup(this);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == Player.gameObject)
		{
			AudioSource.PlayClipAtPoint(pickupClip, transform.position);
			ParticleEmitter emitter = Instantiate(particleSystemPrefab, transform.position, Quaternion.identity) as ParticleEmitter;
			emitter.Emit(1);
			Destroy(parentObject);
		}
	}
	
	public void Cleanup()
	{
		Destroy(parentObject);
	}
	
	public void CleanupForLoad()
	{
		Cleanup();
	}
}
