/*
 * Scene component holding one wait flag, set per node in the inspector.
 */
using UnityEngine;

public class CarNode : MonoBehaviour {
	
	public bool wait;
}
