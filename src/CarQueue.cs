using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Cars/CarQueue")]
public class CarQueue : MonoBehaviour {
	
	List<CarController> cars = new List<CarController>();
	
	public void AddCar(CarController car) {
		cars.Add(car);
	}
	
	public void RemoveCar(CarController car) {
		cars.Remove(car);
	}
	
	public bool HasOtherCar(CarController car) {
		foreach (CarController other in cars) {
			if (other != car && other != null && other.carPath == car.carPath) return true;
		}
		return false;
	}
	
	/* Starts each waiting car whose road is free: no car queued before it on the same path. */
	void Update() {
		cars.RemoveAll(delegate(CarController c) { return c == null; });
		for (int i = 0; i < cars.Count; i++) {
			if (cars[i].Started) continue;
			bool free = true;
			for (int j = 0; j < i; j++) {
				if (cars[j].carPath == cars[i].carPath) free = false;
			}
			if (free) cars[i].Go();
		}
	}
}
