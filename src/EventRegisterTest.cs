/*
 * Registers itself with TimeManager at 9f * 3600, id 0, and does nothing when triggered.
 */
using UnityEngine;

[AddComponentMenu("Tests/EventRegisterTest")]
public class EventRegisterTest : MonoBehaviour, IEvent {
	protected void Start () {
		TimeManager.RegisterEvent(9f * 3600, 0, this);
	}
	
	public void Trigger(int id) {
	}
}
