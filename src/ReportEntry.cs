using UnityEngine;

public class ReportEntry {
	public EntryType type;
	public INamed kindOfThing;//Used to generate Icon and descriptions
	public int num;//Corresponds to the number of like/dislike items
	public int value;//Each item corresponds to an amount
	public int total;//The total modifier this entry is worth.
	
	/// <summary>
	/// num starts at 1 and total equals value. Grouped entries overwrite both after construction.
	/// </summary>
	public ReportEntry(EntryType type, INamed kindOfThing, int value){
		this.type = type;
		this.kindOfThing = kindOfThing;
		this.value = value;
		
		num = 1;
		total = value;
	}	
}
