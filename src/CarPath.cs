/*
 * Holds the ordered nodes a car follows; CarController drives from the second node onward.
 */
using UnityEngine;

[AddComponentMenu("Cars/CarPath")]
public class CarPath : MonoBehaviour {
	
	public CarNode[] path;
}
