using UnityEngine;

//! \addtogroup GameMakingScripts Game Making Scripts

//! @{
/// Instantiate this script on a game-object to enable pausing via the "p" key.
/**
 * You may play/pause for the time being by pressing "p".
 * You may also set/read the paused state of the game-object by using the bool Paused property.
 * Any script may read/write the "Paused" property.
 */
[AddComponentMenu("Game Controllers/Pause")]
public class Pause : MonoBehaviour{
	static bool paused = false;//!< Property is read when a new game-object is added to the scene. Sets the paused state of the game-object. //

	public static bool Paused
	{
		get
		{
			return paused;
		}
		
		set
		{
			// Setting the current value does nothing. Toggling forces timeScale to exactly 0 or 1,
			// which discards any other scale.
			if (value != paused)
			{
				TogglePaused ();
			}
		}
	}
	
	static void TogglePaused()
	{
		if (paused)
		{
			paused = false;
			Time.timeScale = 1.0f;
		}
		else
		{
			paused = true;
			// Update still runs at timeScale 0, so "p" can still unpause.
			Time.timeScale = 0.0f;
		}
	}
	
	void Update(){
		if (Input.GetKeyDown ("p")){//You may change the "p" key.
			Paused = !Paused;
		}
	}
}
//! @}
