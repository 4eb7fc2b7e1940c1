/*
 * Tracks one family's burial request through its JobState values: Accept, Assign, FuneralArrival,
 * Burial and Finish move it from New through Accepted, Assigned, FuneralStart and Buried to
 * Finished. FuneralArrival sets scoreAtFuneral, reachable and valuableEnough, and CreateReport and
 * DisplayReport read those fields afterwards. CreateReport must run before DisplayReport, because
 * DisplayReport walks the report list that CreateReport builds and shows the tip that CreateReport
 * computes. SaveToXml and LoadFromXml use the same attribute and element names, so a change to one
 * must be matched in the other.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
//The buried requests of families
public class Job{
	public string name;
	public int daysLeft;
	public Grave grave;//the grave selected by the player to serve this
	public int type; //Which card did this come from? (Maps to jobTags in JobManager.cs)
	public SquareItemType[] likes; //What objects will these funeral-goers appreciate?
	public SquareItemType[] dislikes; //What objects will these funeral-goers find distasteful?
	public bool sawZombie; //Did you bury a grave with zombies in it? bad.
	public bool valuableEnough; //Is this grave expensive enough that we're interested?
	public bool reachable; //Can we reach it with the gravedigger?
	/// <summary>
	/// Starts at New in the constructor, and the methods below move it forward; LoadFromXml
	/// restores it from its saved name.
	/// </summary>
	public JobState state;
	/// <summary>
	/// Set by FuneralArrival and then scored again by Burial; ClampFuneralScore caps it before
	/// payment.
	/// </summary>
	public int scoreAtFuneral;
	/// <summary>
	/// Stays null until CreateReport runs, and DisplayReport iterates it without a null check.
	/// </summary>
	public List<ReportEntry> report;
	/// <summary>
	/// Assigned only when CreateReport finds a perfect grave, so in every other case it keeps its
	/// earlier value, which is 0 for a new Job.
	/// </summary>
	public int tip;
	
	/// <summary>
	/// Kept between GUI frames so the report's scroll view keeps its offset from one frame to the
	/// next.
	/// </summary>
	Vector2 scrollPosition;
	
	public Job(){
		state = JobState.New;
	}
	
	public JobTypeDef GetTypeDef(){
		return JobManager.instance.jobTypeDef[type];
	}
	
	/// <summary>
	/// Only a New job can be accepted; any other state logs an error and leaves the job
	/// unregistered with JobManager.
	/// </summary>
	public void Accept(){
		if(state != JobState.New){
			Debug.LogError("Job tried to change from state "+state+" to "+JobState.Accepted+".");
			return;
		}
		state = JobState.Accepted;
		JobManager.AddJob(this);
	}
	
	/// <summary>
	/// The state moves forward only from Accepted, but the grave is replaced and the funeral is
	/// scheduled in every state.
	/// </summary>
	public void Assign(Grave grave){
		if(state == JobState.Accepted){
			state = JobState.Assigned;
		}
		this.grave = grave;
		FuneralScheduler.ScheduleFuneral(this);
	}
	
	/// <summary>
	/// Returns true only when the grave exists, is not finished, can be reached from spawnLocation
	/// and scores at least lowerPrice. For example, with lowerPrice 100 a score of exactly 100
	/// passes. With no grave, reachable and valuableEnough keep their earlier values.
	/// </summary>
	public bool FuneralArrival(IntVector2 spawnLocation){
		if(state == JobState.Assigned || state == JobState.Accepted){
			state = JobState.FuneralStart;
		}
		
		if(grave != null){
			// The grave counts as reachable if Funeral.ValidSquares finds at least one square from
			// spawnLocation.
			reachable = (Funeral.ValidSquares(grave, spawnLocation).Count > 0);
			scoreAtFuneral = Value.ScoreGrave(grave, this);
			
			valuableEnough = scoreAtFuneral >= JobManager.instance.jobTypeDef[type].lowerPrice;
		}
		else{
			scoreAtFuneral = 0;
		}
		
		if(reachable && valuableEnough && grave != null && !grave.finished)
			return true;	
		return false;
	}
	
	/// <summary>
	/// Only a job in FuneralStart can be buried. The grave is scored again before it is covered, so
	/// the payment reflects the grave as it stands at burial.
	/// </summary>
	public void Burial(){
		if(state != JobState.FuneralStart){
			Debug.LogError("Job tried to change from state "+state+" to "+JobState.Buried+".");
			return;
		}
		state = JobState.Buried;
		scoreAtFuneral = Value.ScoreGrave(grave, this);
		grave.CoverGrave();
		JobManager.IncrementPopulation();
	}
	
	/// <summary>
	/// Finished can be reached from Buried or straight from FuneralStart, so a funeral without a
	/// Burial call can still finish.
	/// </summary>
	public void Finish(){
		if(state != JobState.Buried && state != JobState.FuneralStart){
			Debug.LogError("Job tried to change from state "+state+" to "+JobState.Finished+".");
			return;
		}
		state = JobState.Finished;
	}
	
	/// <summary>
	/// Caps the payment at the job type's upperPrice; for example, upperPrice 500 and
	/// scoreAtFuneral 620 gives 500, while 420 stays 420.
	/// </summary>
	public int ClampFuneralScore(){
		return Mathfx.Min(JobManager.instance.jobTypeDef[type].upperPrice, scoreAtFuneral);
	}
	
	/// <summary>
	/// Rebuilds report from scratch. The failure cases are checked in order (no grave, then too
	/// cheap, then unreachable), and only the first one that applies is reported. Otherwise the
	/// squares around the grave are scored into plainScore and bonusScore.
	/// </summary>
	public void CreateReport(){
		report = new List<ReportEntry>();
		if(grave == null)	{//if there's no grave
			
			report.Add(new ReportEntry(EntryType.NoGrave, JobManager.instance.noGraveReport, 0));
		}else{
			if(!valuableEnough){
				report.Add(new ReportEntry(EntryType.NotExpensiveEnough, JobManager.instance.tooCheapReport, 0));
			}else if(!reachable){
				//if no one could reach it
				report.Add(new ReportEntry(EntryType.CantReach, JobManager.instance.notReachableReport, 0));
			}else{
				Rect surroundingSelection = Grave.GetSurroundingSelection(grave);
				Square[] surroundingSquares = Grid.FlattenSquareArray(GridSelection.GetSquaresFromSelection(surroundingSelection));
				
				// 0 means no connected path nearby, 1 means connected dirt and 2 means connected
				// cobble. Cobble sets 2 from any value, while dirt sets 1 only while the value is
				// still 0, so cobble wins whatever order the squares come in.
				int requiredPath = 0;
				
				int plainScore = 0;
				int bonusScore = 0;
				
				// Reported only when no connected path was found (requiredPath stays 0).
				bool surroundingUnconnectedPath = false;
				
				bool surroundingGraves = false;
				
				Dictionary<SquareItemType, int> satisfiedLikes = new Dictionary<SquareItemType, int>();
				// A list and not a dictionary, so each magic item found adds its own report row
				// even when the same type repeats.
				List<SquareItemType> magicLikes = new List<SquareItemType>();
				Dictionary<SquareItemType, int> hatedBys = new Dictionary<SquareItemType, int>();
				
				// The headstone goes into plainScore here, and headstone-category items on the
				// surrounding squares are skipped in the loop below.
				if(grave.headStone != null){
					plainScore += Value.ScoreItem(grave.headStone.type, this);
				}
				
				foreach(Square sq in surroundingSquares){
					if(sq.tileType == TileType.DirtPath && sq.ConnectedPath && requiredPath == 0){
						requiredPath = 1;
					}else if(sq.tileType == TileType.CobblePath && sq.ConnectedPath){
						requiredPath = 2;
					}else if(sq.tileType != TileType.Grass){
						surroundingUnconnectedPath = true;
					}
					
					if(sq.HasGrave && sq.grave != grave){
						surroundingGraves = true;
					}
					
					if(sq.item != null && sq.item.type.category != StockCategory.Headstone){
						bool isLike = false;
						bool isDislike = false;
						for(int i = 0; i < likes.Length; i++){
							if(sq.item.type == likes[i]){
								isLike = true;
								break;
							}
						}
						for(int i = 0; i < dislikes.Length; i++){
							if(sq.item.type == dislikes[i]){
								isDislike = true;
								break;
							}
						}
						// Magic is checked first, so a magic item always counts as a bonus, even
						// if its type is also in likes or dislikes.
						if(sq.item.type.magic){
							bonusScore += Value.ScoreItem(sq.item.type, this);
							magicLikes.Add(sq.item.type);
						}else if(isLike){
							bonusScore += Value.ScoreItem(sq.item.type, this);
							if(!satisfiedLikes.ContainsKey(sq.item.type)){
								satisfiedLikes.Add(sq.item.type, 1);
							}else{
								satisfiedLikes[sq.item.type] += 1;
							}
						}else if(isDislike){//We don't want dislikes of magic stuff
							// Disliked items add Value.ScoreItem to bonusScore just as liked ones
							// do, and whatever sign the penalty has comes from that call.
							bonusScore += Value.ScoreItem(sq.item.type, this);
							if(!hatedBys.ContainsKey(sq.item.type)){
								hatedBys.Add(sq.item.type, 1);
							}else{
								hatedBys[sq.item.type] += 1;
							}
						}else{
							plainScore += Value.ScoreItem(sq.item.type, this);
						}
					}
				}
				
				// Each row keeps the constructor's num of 1, so a repeated magic type appears as
				// separate rows.
				foreach(SquareItemType deezType in magicLikes){
					report.Add(new ReportEntry(EntryType.MagicItem, deezType, Value.ScoreItem(deezType, this)));
				}
				
				//Display likes
				foreach(SquareItemType deezType in satisfiedLikes.Keys){
					ReportEntry rep = new ReportEntry(EntryType.LikeSatisfied, deezType, Value.ScoreItem(deezType, this));
					rep.num = satisfiedLikes[deezType];
					// For example, a liked type found twice with ScoreItem 30 gives num 2 and
					// total 60.
					rep.total = rep.num*rep.value;
					report.Add(rep);
				}
				
				//Display dislikes
				foreach(SquareItemType deezType in hatedBys.Keys){
					ReportEntry rep = new ReportEntry(EntryType.DislikeUnsatisfied, deezType, Value.ScoreItem(deezType, this));
					rep.num = hatedBys[deezType];
					rep.total = rep.num*rep.value;
					report.Add(rep);
				}
				
				// The open-space bonus applies only when no other grave lies in the surrounding
				// squares, so false is always passed here.
				if(surroundingGraves == false){
					int val = Value.ScoreGraveNearby(surroundingGraves, this);
					bonusScore += val;
					report.Add(new ReportEntry(EntryType.NiceThing, JobManager.instance.spaceReport, val));
				}

				if(requiredPath > 0){
					int val = Value.ScorePathNearby(requiredPath, this);
					bonusScore += val;
					report.Add(new ReportEntry(EntryType.NiceThing, JobManager.instance.pathReport, val));//Neato!
				}else if(surroundingUnconnectedPath){
					report.Add(new ReportEntry(EntryType.But, JobManager.instance.unconnectedPathReport, 0));//You suck!
				}
				
				// The plain-score row is always added, even when plainScore is 0.
				report.Add(new ReportEntry(EntryType.NiceThing, JobManager.instance.normalReport, plainScore));
				if(sawZombie){
					// For example, plainScore 200 plus bonusScore 100 with sawZombiePercentage 0.5
					// gives -150. The value goes only into the report row; plainScore and
					// bonusScore stay unchanged.
					int val = -(int)((plainScore+bonusScore)*Difficulty.Get().sawZombiePercentage);
					report.Add(new ReportEntry(EntryType.Zombies, JobManager.instance.zombiesReport, val));
				}
				
				// Compares the number of distinct liked types found with likes.Length, so every
				// listed like must appear at least once; an empty likes array counts as liked.
				bool liked = satisfiedLikes.Keys.Count == likes.Length;
				bool nothingDisliked = hatedBys.Keys.Count == 0;

				// The perfect-grave tip needs all of these at once: no zombie, a connected path,
				// no other graves nearby, all likes met, no dislikes, and a score strictly above
				// lowerPrice.
				if(!sawZombie && requiredPath > 0 && !surroundingGraves && liked && nothingDisliked && plainScore+bonusScore > GetTypeDef().lowerPrice){
					int newValue = Mathfx.Min(JobManager.instance.jobTypeDef[type].upperPrice, bonusScore+plainScore);
					// For example, a score of 400 with upperPrice 300 and perfectBonus 0.1 gives
					// newValue 300 and a tip of 30. The Max call keeps the tip at 2 or more.
					tip = Mathfx.Max((int)(newValue*Difficulty.Get().perfectBonus), 2);
					report.Add(new ReportEntry(EntryType.NiceThing, JobManager.instance.perfectGraveReport, tip));
				}
			}
		}
	}
	
	/// <summary>
	/// The header uses the same three failure tests that CreateReport uses, so the refusal line
	/// matches the failure row that CreateReport wrote.
	/// </summary>
	public void DisplayReport(){		
		GUILayout.BeginVertical();
			if(!valuableEnough || !reachable || grave == null){
				GUILayout.Label("We're not paying for this funeral.", "centered");
			}else{
				GUILayout.Label("Thank you for burying our loved one.", "centered");
			}
			
			int i = 0;
			scrollPosition = GUILayout.BeginScrollView(scrollPosition);
			foreach(ReportEntry entry in report){
				i++;
				
				// Every row but the last gets the "lineItem" style, and the last row uses
				// GUIStyle.none.
				GUILayout.BeginHorizontal( (i >= report.Count ? GUIStyle.none : "lineItem") );
				
				switch(entry.type){
					case EntryType.NoGrave:
						GUILayout.Label(JobManager.instance.redX, GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Label(entry.kindOfThing.Icon, "ResizableWell", GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Space (40);
						GUILayout.Label(entry.kindOfThing.Description);
						Tutorials.ShowTip("nograve");
						break;
					case EntryType.NotExpensiveEnough:
						GUILayout.Label(JobManager.instance.redX, GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Label(entry.kindOfThing.Icon, "ResizableWell", GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Space (40);
						GUILayout.Label(entry.kindOfThing.Description);
						Tutorials.ShowTip("toocheap");
						break;
					case EntryType.CantReach:
						GUILayout.Label(JobManager.instance.redX, GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Label(entry.kindOfThing.Icon, "ResizableWell", GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Space (40);
						GUILayout.Label(entry.kindOfThing.Description);
						Tutorials.ShowTip("cantreach");
						break;
					case EntryType.MagicItem:
						GUILayout.Label(JobManager.instance.checkMark, GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Label(entry.kindOfThing.Icon, "ResizableWell", GUILayout.Width (50), GUILayout.Height (50));
						
						GUILayout.Label("x"+entry.num, "BonusMult", GUILayout.Width (40));
						GUILayout.Label("The "+entry.kindOfThing.FullName+" near our grave is wonderful!", GUILayout.Width (240));
						
						// GUI.color is set to white again after each coloured label so that the
						// colour does not carry into later controls.
						GUI.color = Color.green;
						GUILayout.Label("$"+GraveyardGUI.Cash(entry.total), "BonusLarge", GUILayout.Width (125));
						GUI.color = Color.white;
						break;
					case EntryType.LikeSatisfied:
						GUILayout.Label(JobManager.instance.checkMark, GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Label(entry.kindOfThing.Icon, "ResizableWell", GUILayout.Width (50), GUILayout.Height (50));
						
						GUILayout.Label("x"+entry.num, "BonusMult", GUILayout.Width (40));
						GUILayout.Label("Thanks for giving us the "+entry.kindOfThing.FullName+" that we asked for.", GUILayout.Width (240));
						GUI.color = Color.green;
						
						GUILayout.Label("$"+GraveyardGUI.Cash(entry.total), "BonusLarge", GUILayout.Width (125));
						GUI.color = Color.white;
						break;
					case EntryType.DislikeUnsatisfied:
						GUILayout.Label(JobManager.instance.redX, GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Label(entry.kindOfThing.Icon, "ResizableWell", GUILayout.Width (50), GUILayout.Height (50));
						
						GUILayout.Label("x"+entry.num, "BonusMult", GUILayout.Width (40));
						GUILayout.Label("The "+entry.kindOfThing.FullName+" around the grave made us unhappy.", GUILayout.Width (240));
						GUI.color = Color.red;
						
						// Negates the total before formatting, and the minus sign comes from the
						// "-$" prefix.
						GUILayout.Label("-$"+GraveyardGUI.Cash(-entry.total), "BonusLarge",  GUILayout.Width (125));
						GUI.color = Color.white;
						break;
					case EntryType.Zombies:
						GUILayout.Label(JobManager.instance.redX, GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Label(entry.kindOfThing.Icon, "ResizableWell", GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Space (40);
						GUILayout.Label(entry.kindOfThing.Description, GUILayout.Width (240));
						
						GUI.color = Color.red;
						GUILayout.Label("-$"+GraveyardGUI.Cash(-entry.total), "BonusLarge",  GUILayout.Width (125));
						GUI.color = Color.white;
						Tutorials.ShowTip("zombiefuneralgoer");
						break;
					case EntryType.NiceThing:
						
						GUILayout.Label(JobManager.instance.checkMark, GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Label(entry.kindOfThing.Icon, "ResizableWell", GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Space (40);
						GUILayout.Label(entry.kindOfThing.Description, GUILayout.Width (240));
						
						GUI.color = Color.green;
						GUILayout.Label("$"+GraveyardGUI.Cash(entry.total), "BonusLarge",  GUILayout.Width (125));
						GUI.color = Color.white;
						break;
					case EntryType.But:
						GUILayout.Label(JobManager.instance.redX, GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Label(entry.kindOfThing.Icon, "ResizableWell", GUILayout.Width (50), GUILayout.Height (50));
						GUILayout.Space (40);
						GUILayout.Label(entry.kindOfThing.Description, GUILayout.Width (240));
						
						GUI.color = Color.red;
						GUILayout.Label("-$"+GraveyardGUI.Cash(-entry.total), "BonusLarge",  GUILayout.Width (125));
						GUI.color = Color.white;
						break;
				}
				
				
				
				GUILayout.EndHorizontal();
			}
			GUILayout.EndScrollView();
			
			
			GraveyardGUI.HorizontalRule();
			
			if(valuableEnough && reachable && grave != null){
				GUILayout.BeginHorizontal();
					GUILayout.Label("We will pay you:", "BonusLarge");
					GUILayout.FlexibleSpace();
					
					if(tip > 0){
						// When there is a tip, the line shows the capped score, the tip and their
						// sum.
						GUILayout.Label("$ "+GraveyardGUI.Cash(ClampFuneralScore())+" + $"+GraveyardGUI.Cash(tip)+" = $"+GraveyardGUI.Cash(ClampFuneralScore()+tip), "BonusLarge");
					}else{
						GUILayout.Label("$ "+GraveyardGUI.Cash(ClampFuneralScore()), "BonusLarge");
					}
					
					GUILayout.Space (10);
				GUILayout.EndHorizontal();
			}
			
			// Shows the uncapped score plus the tip whenever scoreAtFuneral is above upperPrice.
			if(scoreAtFuneral > JobManager.instance.jobTypeDef[type].upperPrice){
				GUILayout.Label("(We would have paid $"+GraveyardGUI.Cash(scoreAtFuneral+tip)+", but it's more than we can afford.)", "centered");
			}
		GUILayout.EndVertical();
	}
	
	
	/// <summary>
	/// The grave is saved by the location of its first square, and likes and dislikes are saved by
	/// FullName. LoadFromXml uses those to look up the grave square and the item types again.
	/// </summary>
	public void SaveToXml(XmlWriter writer){
		writer.WriteStartElement("job");
		
		//Write some attributes of the job
		writer.WriteStartAttribute("name");
			writer.WriteValue(name);
		writer.WriteEndAttribute();
		writer.WriteStartAttribute("type");
			writer.WriteValue(type);
		writer.WriteEndAttribute();
		writer.WriteStartAttribute("daysleft");
			writer.WriteValue(daysLeft);
		writer.WriteEndAttribute();
		writer.WriteStartAttribute("scoreAtFuneral");
			writer.WriteValue(scoreAtFuneral);
		writer.WriteEndAttribute();
		writer.WriteStartAttribute("sawZombie");
			writer.WriteValue(sawZombie);
		writer.WriteEndAttribute();
		writer.WriteStartAttribute("valuableEnough");
			writer.WriteValue(valuableEnough);
		writer.WriteEndAttribute();
		writer.WriteStartAttribute("reachable");
			writer.WriteValue(reachable);
		writer.WriteEndAttribute();
		
		writer.WriteStartAttribute("state");
			writer.WriteValue(state.ToString());
		writer.WriteEndAttribute();
		
		if(grave != null){
			writer.WriteStartElement("grave");
				//Write the grave
				SaveLoad.SaveLocation(grave.graveSquares[0].location, writer);
			writer.WriteEndElement();
		}
		
		//save like info
		foreach(SquareItemType like in likes){
			writer.WriteStartElement("like");
				writer.WriteStartAttribute("name");
					writer.WriteValue(like.FullName);
				writer.WriteEndAttribute();
			writer.WriteEndElement();
		}
		
		//save dislike info
		foreach(SquareItemType dislike in dislikes){
			writer.WriteStartElement("dislike");
				writer.WriteStartAttribute("name");
					writer.WriteValue(dislike.FullName);
				writer.WriteEndAttribute();
			writer.WriteEndElement();
		}
		
		writer.WriteEndElement();
	}
	
	/// <summary>
	/// The reader must be on the job start element. A missing attribute makes the Parse calls below
	/// throw, and an unknown state name makes Enum.Parse throw.
	/// </summary>
	public void LoadFromXml(XmlReader reader){
		//Try to load this as a job
		if(reader.LocalName == "job"){
			// Captured before any Read call, because reading moves the reader past this element.
			bool isEmptyElement = reader.IsEmptyElement;
			
			name = reader.GetAttribute("name");
			type = int.Parse(reader.GetAttribute("type"));
			daysLeft = int.Parse(reader.GetAttribute("daysleft"));
			scoreAtFuneral = int.Parse(reader.GetAttribute("scoreAtFuneral"));
			sawZombie = bool.Parse(reader.GetAttribute("sawZombie"));
			valuableEnough = bool.Parse(reader.GetAttribute("valuableEnough"));
			reachable = bool.Parse(reader.GetAttribute("reachable"));
			
			state = (JobState)System.Enum.Parse (typeof(JobState), reader.GetAttribute ("state"));
			
			List<SquareItemType> likesTemp = new List<SquareItemType>();
			List<SquareItemType> dislikesTemp = new List<SquareItemType>();
			//read stuff like grave location
			if(!isEmptyElement){
				//Read structure elements until we get to the end of the array
				while(reader.Read()) {
					
					//We're done with the job if we find the job end tag
					if(reader.LocalName == "job" && reader.NodeType == XmlNodeType.EndElement){
						break;
					}
					
					// The grave is linked only if the saved square still has a grave. Finished
					// jobs are reattached, and Buried, Assigned and FuneralStart jobs are also put
					// back on the funeral schedule. New and Accepted jobs get the reference only.
					if(reader.LocalName == "grave") {
						reader.ReadStartElement("grave");
						IntVector2 location = SaveLoad.LoadLocation(reader);
						Square square = Grid.GetSquare(location);
						if(square.HasGrave){
							grave = square.grave;
							if(state == JobState.Finished){
								grave.AssignFromLoad(this);
							}
							else if(state == JobState.Buried || state == JobState.Assigned || state == JobState.FuneralStart){
								grave.AssignFromLoad(this);
								//Reschedule upcoming funerals
								FuneralScheduler.ScheduleFuneral(this);
							}
						}
					}else if(reader.LocalName == "like"){
						likesTemp.Add(Grid.GetSquareItemTypeFromName(reader.GetAttribute("name")));
					}else if(reader.LocalName == "dislike"){
						dislikesTemp.Add(Grid.GetSquareItemTypeFromName(reader.GetAttribute("name")));
					}else{
						// Any other element ends the loop, so likes and dislikes found after it
						// are not read.
						Debug.LogError("Unexpected Xml State near job: token "+reader.LocalName);
						break;
					}
				}
			}
			
			// Both arrays are replaced even when no like or dislike elements were read, which
			// leaves them empty.
			likes = likesTemp.ToArray();
			dislikes = dislikesTemp.ToArray();
			
		}else{
			Debug.LogError("Unexpected Xml State: token "+reader.LocalName);
			return;
		}
	}
}
