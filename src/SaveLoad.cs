/*
 * Writes and reads XML save files under Profile.saveDirectoryPrefix through a singleton component
 * that also offers a cheat-only debug menu. SaveMap writes only the grid inside a versioned
 * "graveyard" root, while SaveGraveyard adds a "gamestate" element filled by each subsystem in a
 * fixed order. LoadGraveyard walks the same structure and calls the matching loaders in that same
 * order, since each one reads its own element from the current reader position. SaveLocation and
 * LoadLocation are shared helpers for a grid position stored as a "location" element.
 */
using UnityEngine;
using System.Xml;
using System.IO;

[AddComponentMenu("Save and Load/SaveLoad")]
public class SaveLoad : MonoBehaviour {
	public static SaveLoad instance;
	/// <summary>
	/// Written into every save and compared exactly on load; any difference rejects the file.
	/// </summary>
	public string version;
	
	public TiledDecal dirtPath;
	public TiledDecal cobblePath;
	public Path pathTool;
		
	public bool showMenu;
	public string debugFileName;
	
	public bool loadOnStart;
	public FadableGUIText saveText;
	public FadableGUIText saveIndicator;
	public Screenshot screenshotter;
			
	void Awake(){
		if(!instance) instance = this;
		else Debug.LogError("Two SaveLoad objects: One on " + name);
	}
	
	/// <summary>
	/// Makes sure a profile named "default" exists and is current, creating it if absent, before
	/// the optional load of the current graveyard's file.
	/// </summary>
	void Start(){
		if(Profile.CurrentProfile == null){
			if(Profile.Exists("default"))
			{
				Profile.Load("default");
				Profile.CreateGraveyard("default");
				Profile.currentGraveyard = "default";
			}
			else
			{
				Profile.Create("default");
				Profile.CreateGraveyard("default");
				Profile.currentGraveyard = "default";
			}
		}
		if(loadOnStart){
			LoadGraveyard(Profile.currentGraveyard + ".xml");
		}
	}
	
	public static void SaveMap(string filename){
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.CloseOutput = true;
		settings.Indent = true;
		settings.IndentChars = "\t";
		// CloseOutput makes Close also close the underlying file stream.
		XmlWriter writer = XmlWriter.Create(Profile.saveDirectoryPrefix + filename, settings);
		
		writer.WriteStartDocument();
		writer.WriteStartElement("graveyard");
			writer.WriteStartAttribute("version");
				writer.WriteValue(instance.version);
			writer.WriteEndAttribute();
			//_______BEGIN
			Grid.SaveToXml(writer);
			//_______END
		writer.WriteEndElement();
		
		writer.Flush();
		writer.Close();
	}
	
	public static void SaveGraveyard(string filename){
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.CloseOutput = true;
		settings.Indent = true;
		settings.IndentChars = "\t";
		XmlWriter writer = XmlWriter.Create(Profile.saveDirectoryPrefix + filename, settings);
				
		writer.WriteStartDocument();
		writer.WriteStartElement("graveyard");
			writer.WriteStartAttribute("version");
				writer.WriteValue(instance.version);
			writer.WriteEndAttribute();
			//_______BEGIN
			Grid.SaveToXml(writer);
			#region GAME STATES
			writer.WriteStartElement("gamestate");
			//_______BEGIN				
				Player.SaveToXml(writer);
				Difficulty.SaveToXml(writer);
				EndgameManager.SaveToXml(writer);
				TimeManager.SaveToXml(writer);
				Grave.SaveAllToXml(writer);
				JobManager.SaveToXml(writer);
				Tutorials.SaveToXml(writer);
				ProgressRewardManager.SaveToXml(writer);
				Stock.SaveToXml(writer);
				DayEndScreen.SaveToXml(writer);
			//_______END
			writer.WriteEndElement();
			#endregion
			//_______END
		writer.WriteEndElement();
		
		writer.Flush();
		writer.Close();
			
		// Runs after the file is closed: shows the fading save text and takes a screenshot.
		instance.ShowSavingMessage();
		instance.screenshotter.DoScreenshot();
	}
	
	public void ShowSavingMessage(){
		saveText.TurnOn();
		saveText.FadeOutOverSeconds(4.0f);
		saveIndicator.TurnOn();
		saveIndicator.FadeOutOverSeconds(4.0f);
	}
	
	public static void LoadGraveyard(string filename){
		FuneralScheduler.ClearSchedule();
		
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.IgnoreWhitespace = true;
		settings.CloseInput = true;
				
		XmlReader reader = XmlReader.Create(Profile.saveDirectoryPrefix + filename, settings);
		
		try{
			while(reader.Read()){
				// The version attribute is read before ReadStartElement moves the reader past the
				// element's attributes. A mismatch closes the reader and returns before the paths
				// are rebuilt or time is unpaused.
				if(reader.LocalName == "graveyard" && reader.NodeType != XmlNodeType.EndElement){
					string version = reader.GetAttribute("version");
					
					reader.ReadStartElement("graveyard");
				
					if(version != instance.version){
						Debug.LogError("Could not load, save file is version " + version + ". This loads version " + instance.version);
						reader.Close();
						return;
					}
				
					// Both "squares" and "gamestate" are optional, but when both appear, "squares"
					// must come first.
					if(reader.LocalName == "squares"){
						Grid.LoadFromXml(reader);
					}
					
					//BEGIN LOADING DAY
					if(reader.LocalName == "gamestate"){
						reader.ReadStartElement("gamestate");
						
						Player.LoadFromXml(reader);
						Difficulty.LoadFromXml(reader);
						EndgameManager.LoadFromXml(reader);
						TimeManager.LoadFromXml(reader);
						Grave.LoadAllFromXml(reader);
						JobManager.LoadFromXml(reader);
						Tutorials.LoadFromXml(reader);
						ProgressRewardManager.LoadFromXml(reader);
						Stock.LoadFromXml(reader);
						DayEndScreen.LoadFromXml(reader);
						
						reader.ReadEndElement();
					}
					
					reader.ReadEndElement();
				}
			}
		}
		catch(XmlException xmlError){
			// An XML error is logged and reading stops, but the path meshes are still rebuilt and
			// time is unpaused with whatever was read.
			Debug.LogError("Could not load savefile: " + xmlError.ToString());
		}
		
		reader.Close();
		
		// just in case fencegraveyard didn't update
		instance.dirtPath.UpdateMesh();
		instance.cobblePath.UpdateMesh();
		instance.pathTool.ConnectPaths();
		
		// SPEED UP OBJECTS
		LevelUpdater.UpdateAllInstant(JobManager.GetLevel());
		// without this instant function, everything goes black for a long time, because it updates each object individually.

		TimeManager.UnPause();
	}
	
	// Public methods for saving commonly used variables:
	
	public static void SaveLocation(IntVector2 location, XmlWriter writer){
		writer.WriteStartElement("location");
		writer.WriteStartAttribute("xpos");
			writer.WriteValue(location.x);
		writer.WriteEndAttribute();
		writer.WriteStartAttribute("ypos");
			writer.WriteValue(location.y);
		writer.WriteEndAttribute();
		writer.WriteEndElement();
	}
	
	public static IntVector2 LoadLocation(XmlReader reader){
		// Attributes must be read before ReadStartElement moves the reader off the element.
		int xpos = int.Parse(reader.GetAttribute("xpos"));
		int ypos = int.Parse(reader.GetAttribute("ypos"));
		reader.ReadStartElement("location");
		IntVector2 result = new IntVector2(xpos, ypos);
		return result;
	}
	
	 
	
	#region GUI	
	
	public void Update(){
		// The debug menu works only with cheats on. O opens it when a menu is allowed and closes
		// it when closing is allowed, keeping the interface state stack balanced.
		if(!Player.cheatsEnabled) return;
		
		if(Input.GetKeyDown(KeyCode.O)){
			if(!showMenu && InterfaceStates.AllowedAction(InterfaceAction.MENUOPEN)){
				InterfaceStates.SetAndPush(InterfaceState.MENU);
				showMenu = true;
			}
			else if(showMenu && InterfaceStates.AllowedAction(InterfaceAction.MENUCLOSE)){
				InterfaceStates.Pop();
				showMenu = false;
			}
		}
	}
	
	public void OnGUI(){
		if(!showMenu) return;
		
		GUI.skin = GraveyardGUI.skin;
		GUI.depth = 0;
		
		Rect menuRect = new Rect(Screen.width/2 - 100, Screen.height/2 - 150, 200, 300);
		GUILayout.BeginArea(menuRect, GUI.skin.box);
			debugFileName = GUILayout.TextField(debugFileName);
			
			// Button for Map Loading
			if(GUILayout.Button("Load")){
				// The file is not read here: the name is handed to TimeManager and the day is
				// ended.
				TimeManager.mapToLoad = debugFileName;
				TimeManager.DayEnd();
				showMenu = false;
				InterfaceStates.Pop();
			}
			
			// Button for Map Saving
			if(GUILayout.Button("Save as Map")){
				SaveMap(debugFileName);
			}
			
			// Button for Game State Saving
			if(GUILayout.Button("Save as Save")){
				SaveGraveyard(debugFileName);
			}
			
			// Close Button
			if(GUILayout.Button("Close")){
				showMenu = false;
				InterfaceStates.Pop();
			}
			
		GUILayout.EndArea();
	}
	#endregion
}
