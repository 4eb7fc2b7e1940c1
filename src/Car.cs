/*
 * Keeps static car prefab pools, one per NPC wealth tier, plus a shared car queue.
 * InitializeStatics must run before RandomCar or SpawnCar is used. RandomCar picks a prefab for a
 * tier, and SpawnCar instantiates it at the start of a path and registers it in the queue.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Car")]
public class Car : MonoBehaviour {
	
	static public CarController[] poorCars, averageCars, richCars, sRichCars;
	static public CarQueue carQueue;
	
	/// <summary>
	/// Job types outside the four NPC tiers fall back to the average pool.
	/// </summary>
	static public CarController RandomCar(int jobType) {
		switch(jobType) {
		case SquareItemType.PoorNPC:
			return poorCars[Randomx.Index(poorCars.Length)];
		case SquareItemType.AverageNPC:
			return averageCars[Randomx.Index(averageCars.Length)];
		case SquareItemType.RichNPC:
			return richCars[Randomx.Index(richCars.Length)];
		case SquareItemType.SuperRichNPC:
			return sRichCars[Randomx.Index(sRichCars.Length)];
		default:
			return averageCars[Randomx.Index(averageCars.Length)];
		}
	}
	
	static public void InitializeStatics(CarController[] poorCars, 
										CarController[] averageCars, 
										CarController[] richCars, 
										CarController[] sRichCars,
										CarQueue carQueue) {
		Car.poorCars = poorCars;
		Car.averageCars = averageCars;
		Car.richCars = richCars;
		Car.sRichCars = sRichCars;
		Car.carQueue = carQueue;
	}
	
	/* Instantiates a car prefab, initializes it, and adds it into the queue. */
	static public CarController SpawnCar(CarController car, CarPath carPath, SquareItemType npc, IntVector2 npcLocation) {
		// Spawns at the first path node's position and rotation, offset 0.01 units along negative
		// world Z.
		CarController newCar = Instantiate(car, (carPath.path[0].transform.position - Vector3.forward * 0.01f), carPath.path[0].transform.rotation) as CarController;

		newCar.carPath = carPath;
		newCar.spawningNPC = npc;
		newCar.spawnLocation = npcLocation;
		
		// Registering here needs InitializeStatics to have set carQueue first.
		carQueue.AddCar(newCar);
		
		return newCar;
	}
}
