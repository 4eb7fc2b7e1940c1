/*
 * Manages player profiles as folders under the platform data folder and graveyard saves as XML
 * files inside the loaded profile's folder, all through static state. Load sets currentProfile and
 * saveDirectoryPrefix, which every graveyard method builds its paths from, so a profile must be
 * loaded before graveyards are created, deleted or listed. The profile and graveyard listings are
 * cached and rebuilt by the methods that change the folders.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class Profile {
	public static string currentProfile = null;
	public static string currentGraveyard = null;
	
	private static List<string> listOfProfiles = null;
	private static List<GraveyardInfo> listOfGraveyards = null;

	public static string CurrentProfile{
		get {
			return currentProfile;
		}
		// Assigning a name that has no profile folder leaves the current profile unchanged,
		// because Load returns false without touching state.
		set {
			Load(value);
		}
	}
	
	public static string saveDirectoryPrefix = "";
	
	public static bool Load( string name ){
		if( Exists(name) ){
			saveDirectoryPrefix = CrossPlatform.DataPrefix+"/profiles/" + name + "/";
			currentProfile = name;
			UpdateGraveyardListing();
			return true;
		}
		return false;
	}
	public static bool NoneExist(){
		ConfirmProfileDirectory();

		DirectoryInfo d = new DirectoryInfo(CrossPlatform.DataPrefix+"/profiles/");
		return d.GetDirectories().Length == 0;
	}
	
	public static bool Exists( string name ){
		ConfirmProfileDirectory();

		DirectoryInfo d = new DirectoryInfo(CrossPlatform.DataPrefix+"/profiles/" + name + "/");
		return d.Exists;
	}
	
	/// <summary>
	/// Returns an empty string on success, after loading the new profile, or an error message when
	/// the name is already taken.
	/// </summary>
	public static string Create( string name ){
		if( Exists(name) ){
			return "A profile with the name \""+name+"\" already exists.";
		}
		
		DirectoryInfo d = new DirectoryInfo(CrossPlatform.DataPrefix+"/profiles/" + name + "/");
		d.Create();
		Load(name);
		UpdateProfileListing();
		return "";
	}
	
	public static void DeleteProfile( string name ){
		DirectoryInfo d = new DirectoryInfo(CrossPlatform.DataPrefix+"/profiles/" + name + "/");
		if( d.Exists ){
			d.Delete(true);
			UpdateProfileListing();
		}
	}
	
	public static void DeleteGraveyard( string graveyard ){
		FileInfo f = new FileInfo(saveDirectoryPrefix + graveyard + ".xml");
		
		f.Delete();
		
		UpdateGraveyardListing();
	}
	
	private static void ConfirmProfileDirectory(){
		DirectoryInfo d = new DirectoryInfo(CrossPlatform.DataPrefix+"/profiles/");
		if( !d.Exists ){
			d.Create();
		}
	}
	
	private static void UpdateProfileListing(){
		listOfProfiles = new List<string>();
		DirectoryInfo profiles = new DirectoryInfo(CrossPlatform.DataPrefix+"/profiles/");
		foreach( DirectoryInfo child in profiles.GetDirectories() ){
			listOfProfiles.Add(child.Name);	
		}
	}
	
	public static List<string> ListProfiles(){
		if( listOfProfiles == null ){
			UpdateProfileListing();
		}
		return listOfProfiles;
	}
	
	public static bool CreateGraveyard( string name ){
		FileInfo f = new FileInfo(saveDirectoryPrefix + name + ".xml");
		
		if( f.Exists ){
			return false;
		}
		
		// A new graveyard is a copy of the SavedMap.xml template from the game data folder. False
		// means a save with that name already exists and nothing was copied.
		FileInfo fi = new FileInfo(Application.dataPath+"/SavedMap.xml");
		fi.CopyTo( saveDirectoryPrefix + name + ".xml", true );
		
		UpdateGraveyardListing();
		
		return true;
	}
	
	public static bool HasGraveyard(){
		DirectoryInfo profile = new DirectoryInfo(saveDirectoryPrefix);
		
		// Files whose names begin with a dot are treated as hidden and do not count as saves.
		if( System.Array.FindAll(profile.GetFiles(), f => f.Name.Substring(0,1) != ".").Length == 0 ){
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Builds one summary per save file by scanning its XML forward: money on the player element,
	/// then index on the difficulty element, then the text of the day and reputation elements.
	/// Those elements must therefore appear in that order as siblings.
	/// </summary>
	private static void UpdateGraveyardListing(){
		listOfGraveyards = new List<GraveyardInfo>();
		DirectoryInfo profile = new DirectoryInfo(saveDirectoryPrefix);
		foreach( FileInfo child in profile.GetFiles() ){
			if( child.Name.Substring(0,1) == "." ){	// hidden files
				continue;
			}
			GraveyardInfo info = new GraveyardInfo();
			// Drops the four-character extension, so "Hill.xml" becomes "Hill".
			info.name = child.Name.Substring(0,child.Name.Length-4);
			
			FileStream stream = child.OpenRead();
			XmlReader r = XmlReader.Create(stream);
			r.MoveToContent();
			r.ReadToDescendant("player");
			// When no player element is found, the reader stops on an end tag and the summary
			// falls back to day 1 with no money or reputation.
			if( r.NodeType != XmlNodeType.EndElement ){
				int money = int.Parse(r.GetAttribute("money"));
				r.ReadToNextSibling("difficulty");
				int diffIndex = int.Parse(r.GetAttribute("index"));
				r.Read();
				r.ReadToNextSibling("day");
				r.ReadStartElement();
				int day = int.Parse(r.Value);
				r.Read();
				r.ReadToNextSibling("reputation");
				r.ReadStartElement();
				float reputation = XmlConvert.ToSingle(r.Value);
				
				info.money = money;
				info.diff = diffIndex;
				info.day = day;
				info.reputation = reputation;
				
				// Check for a Screenshot of a graveyard
				string screenshotAddress = saveDirectoryPrefix + "Save Screenshots/" + info.name + ".png";
				FileInfo screenshotFile = new FileInfo(screenshotAddress);
				if( screenshotFile.Exists ){
					byte[] fileData = File.ReadAllBytes(screenshotAddress);
					
					// The 2x2 texture is a placeholder that LoadImage resizes to the PNG's
					// dimensions.
					info.screenshot = new Texture2D(2,2);
					info.screenshot.LoadImage(fileData);
				}
				
			} else {
				info.money = 0;
				info.day = 1;
				info.reputation = 0.0f;
			}
			r.Close();
			stream.Close();
			
			listOfGraveyards.Add(info);
		}
	}
	
	/// <summary>
	/// Builds the listing on first use; later calls return the cached list until Load,
	/// CreateGraveyard or DeleteGraveyard rebuilds it.
	/// </summary>
	public static List<GraveyardInfo> ListGraveyards(){
		if( listOfGraveyards == null ){
			UpdateGraveyardListing();
		}
		return listOfGraveyards;
	}
}

public class GraveyardInfo{
	public string name;
	public int money;
	public int diff;
	public int day;
	public float reputation;
	public Texture2D screenshot;
}
