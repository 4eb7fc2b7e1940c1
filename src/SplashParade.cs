using UnityEngine;

public class SplashParade : MonoBehaviour {
	public GUITexture[] splashGUITex;
	Texture2D[] loadedTextures;
	
	public FadeAlpha blackScreenFader;
	public FadeAlphaText copyright;
	public EmitParticlesMouseOver startButton;
	
	public bool skip;
	public float secondsPerSplash = 3f;
	
	void Awake(){
		// assign any textures that exist in the Splash directory:
		int numAssigned = 0;
		
		loadedTextures = new Texture2D[splashGUITex.Length];
		
		// Files 0.jpg, 1.jpg, ... are tried in order. Found textures are packed into the first
		// slots, so gaps leave no empty splash.
		for(int i = 0; i < splashGUITex.Length; i++){
			string filename = Application.dataPath + "/Splash/" + i + ".jpg";
			
			WWW www = new WWW("file://" + filename);
			
			// This waits until the file read finishes before Awake carries on.
			do{
				
			}while(!www.isDone);
			
			if(www.error == null){
				Debug.Log("Loaded: " + filename);
				Texture2D newTex = www.texture;
				
				loadedTextures[numAssigned] = newTex;
				
				//assign the texture to this spot: (and move on to the next one)
				splashGUITex[numAssigned].texture = newTex;
				numAssigned++;
			}
			else{
				Debug.Log("Doesn't exist: " + filename);
			}
		}
		
		//fade out the black screen, starting about 0 seconds from now or after all the textures have been assigned.
		blackScreenFader.alphaTimes[0].startTime = 1f + numAssigned*secondsPerSplash; //The sloppy +1 is so that the text fades at the same time as the black ground.
		blackScreenFader.alphaTimes[0].endTime = blackScreenFader.alphaTimes[0].startTime + 3f;
		
		//if the splash parade hasn't been skipped, make sure the start button waits for the black ground to be gone before registering.
		if(!skip) startButton.unskippableTime = blackScreenFader.alphaTimes[0].startTime;
	}
	
	void OnDisable(){
		//destroy textures on disable
		foreach(Texture2D texture in loadedTextures) Destroy(texture);
	}
}
