/*
 * Stores end-of-game scores as report elements in an XML file under the platform data folder,
 * seeded from a default copy in the game data folder on first read. RecordScore reads every entry
 * through GetList, appends the new one with AddNewEntry and rewrites the whole file.
 * GetListSortedBy reads, sorts and trims the entries for display.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class Leaderboards2 : MonoBehaviour {
	static string fileForLeaderboards = "/endgameRecords";
	
	public static void RecordScore( string playerName, string graveyardName, int days, int cash, int diff ){
		// The existing entries must be read before XmlWriter.Create opens the same path for
		// writing, which replaces its contents.
		List<LeaderboardEntry> list = GetList();
		
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.CloseOutput=true;
		settings.Indent = true;
		settings.IndentChars = "\t";
		XmlWriter w = XmlWriter.Create(CrossPlatform.DataPrefix+fileForLeaderboards+".xml",settings);

		w.WriteStartDocument();
		
		AddNewEntry( list, playerName, graveyardName, days, cash, diff );
		
		// Each entry is written as an empty report element whose five attributes carry the names
		// GetList reads back.
		w.WriteStartElement("leaderboards");
		foreach( LeaderboardEntry e in list ){
			w.WriteStartElement("report");
			w.WriteStartAttribute("playerName");
			w.WriteValue(e.playerName);
			w.WriteEndAttribute();
			
			w.WriteStartAttribute("graveyardName");
			w.WriteValue(e.graveyardName);
			w.WriteEndAttribute();
			
			w.WriteStartAttribute("days");
			w.WriteValue(e.days);
			w.WriteEndAttribute();
			
			w.WriteStartAttribute("cash");
			w.WriteValue(e.cash);
			w.WriteEndAttribute();
			
			w.WriteStartAttribute("difficulty");
			w.WriteValue(e.difficulty);
			w.WriteEndAttribute();
			
			w.WriteEndElement();
		}
		w.WriteEndElement();
		
		w.Flush();
		w.Close();
	}
	
	public static void AddNewEntry( List<LeaderboardEntry> list, string playerName, string graveyardName, int days, int cash, int diff ){
		LeaderboardEntry e = new LeaderboardEntry();
		e.playerName = playerName;
		e.graveyardName = graveyardName;
		e.days = days;
		e.cash = cash;
		e.difficulty = diff;
		
		list.Add( e );
	}
	
	/// <summary>
	/// "days" sorts ascending so fewer days rank first, "cash" sorts descending so more cash ranks
	/// first, and any other key keeps file order. Trimming then drops from the end, so with 15
	/// entries and maxEntries 10 the last 5 go.
	/// </summary>
	public static List<LeaderboardEntry> GetListSortedBy( string sortedBy, int maxEntries ){
		List<LeaderboardEntry> list = GetList();
		if( sortedBy == "days" ){
			list.Sort(delegate(LeaderboardEntry i, LeaderboardEntry j) {
				return (i.days > j.days) ? 1 : ((i.days < j.days) ? -1 : 0); } );
		} else if( sortedBy == "cash" ){
			list.Sort(delegate(LeaderboardEntry i, LeaderboardEntry j) {
				return (i.cash < j.cash) ? 1 : ((i.cash > j.cash) ? -1 : 0); } );
		}
		
		while( list.Count > maxEntries ){
			list.RemoveAt(list.Count-1);
		}
		
		return list;
	}
	
	public static List<LeaderboardEntry> GetList(){
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.IgnoreWhitespace = true;
		settings.CloseInput = true;
		
		DirectoryInfo d = new DirectoryInfo(CrossPlatform.DataPrefix);
		if( !d.Exists ){
			d.Create();
		}
		
		FileInfo fi = new FileInfo(CrossPlatform.DataPrefix+fileForLeaderboards+".xml");
		// When no saved file exists yet, the default file in Application.dataPath is copied in so
		// there is something to read.
		if( !fi.Exists ){
			FileInfo source = new FileInfo(Application.dataPath+fileForLeaderboards+".xml");
			source.CopyTo(CrossPlatform.DataPrefix+fileForLeaderboards+".xml",true);
		}
		XmlReader r = XmlReader.Create(CrossPlatform.DataPrefix+fileForLeaderboards+".xml",settings);

		List<LeaderboardEntry> list = new List<LeaderboardEntry>();
		// A malformed file is logged, and whatever entries were read before the error are
		// returned.
		try{
		while( r.Read() ){
			if( r.LocalName == "graveyard" && r.NodeType != XmlNodeType.EndElement ){
				r.ReadStartElement("graveyard");
			} else if ( r.LocalName == "report" ){
				string playerName = r.GetAttribute("playerName");
				string graveyardName = r.GetAttribute("graveyardName");
				int days = Convert.ToInt32( r.GetAttribute("days") );
				int cash = Convert.ToInt32( r.GetAttribute("cash") );
				int diff = Convert.ToInt32( r.GetAttribute("difficulty") );
				
				AddNewEntry( list, playerName, graveyardName, days, cash, diff );
			}
		}
		} catch (XmlException ex){
			Debug.LogError("Could not load leaderboard file: "+ex.ToString());
		}
		r.Close();
		
		return list;
	}
}

public class LeaderboardEntry{
	public string playerName;
	public string graveyardName;
	public int days;
	public int cash;
	public int difficulty;
}
