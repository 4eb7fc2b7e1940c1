/*
 * Models a grave plot covering two grid squares. Each grave tracks its dig depth, headstone, job,
 * zombie and happiness, and owns the pit, mask, cover and stink objects spawned from shared
 * prefabs. InitializeStatics must run first, because Create both instantiates those prefabs and
 * adds the grave to the static list of live graves. Create starts a grave at dig count 1; Dig and
 * Fill step that count and swap the pit and mask meshes, and Fill at depth 1 deletes the grave.
 * Headstones attach through a scan of the four squares next to a grave end, while AssignJob and
 * CoverGrave move a grave through its coffin and covered stages. SaveAllToXml and LoadAllFromXml
 * round-trip the list, and loading rebuilds each grave by replaying Create and Dig.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

public class Grave {
	
	static public Transform gravePitPrefab;
	static public Transform graveMaskPrefab;
	static public Transform graveCoverPrefab;
	static public GraveStink stinkPrefab;
	/// <summary>
	/// Index 0 is spawned for job types below RICH and index 1 for RICH and above.
	/// </summary>
	static public Transform[] coffinPrefabs;
	/// <summary>
	/// Both mesh arrays are indexed by digCount-1, and digCount runs from 1 up to digsRequired, so
	/// each needs at least digsRequired entries.
	/// </summary>
	static public Mesh[] graveMeshes;
	static public Mesh[] graveMasks;
	
	/// <summary>
	/// Holds each grave made by Create until RemoveGrave takes it out; InitializeStatics replaces
	/// it with an empty list.
	/// </summary>
	static public List<Grave> graves;
	
	/// <summary>
	/// Depth at which Dig reports a grave as done; Dig never raises digCount beyond it.
	/// </summary>
	static public int digsRequired;
	static public float happinessLossPerDay;
	

	//these are the transforms attached to wrapped prefabs.
	public Transform gravePit;
	Transform graveMask;
	Transform graveCover;
	Transform graveBottom;
	GraveStink stinkObject;
	
	public Transform coffin;

	/// <summary>
	/// Exactly two squares, filled by Create; SaveToXml, RemoveGrave and IsNextToEnd all read both
	/// slots.
	/// </summary>
	public Square[] graveSquares;
	
	public SquareItem headStone;
	public Job job = null;
	public bool finished = false;
	public bool assigned = false;
	/// <summary>
	/// Starts at 1 after Create; Fill removes the grave rather than taking this below 1.
	/// </summary>
	private int digCount = 0;
	
	/// <summary>
	/// Kept within 0..1 by SetHappiness.
	/// </summary>
	public float happiness = 1.0f;
	
	public Zombie zombie = null;
	
	/// <summary>
	/// Stores the shared prefabs and tuning values and resets the grave list; call it before any
	/// Create or load.
	/// </summary>
	static public void InitializeStatics(Transform gravePitPrefab, Transform graveMaskPrefab, Transform graveCoverPrefab, GraveStink stinkPrefab, Transform[] coffinPrefabs, Mesh[] graveMeshes, 
			Mesh[] graveMasks, int digsRequired, float happinessLossPerDay) {
				
		Grave.gravePitPrefab = gravePitPrefab;
		Grave.graveMaskPrefab = graveMaskPrefab;
		Grave.graveCoverPrefab = graveCoverPrefab;
		Grave.coffinPrefabs = coffinPrefabs;
		Grave.stinkPrefab = stinkPrefab;
		Grave.graveMeshes = graveMeshes;
		Grave.graveMasks = graveMasks;
		Grave.digsRequired = digsRequired;
		Grave.graves = new List<Grave>();
		Grave.happinessLossPerDay = happinessLossPerDay;
		
	}
	/// <summary>
	/// Caps a score at the upper price of the job's type and passes lower scores through unchanged,
	/// e.g. an upper price of 500 turns 650 into 500 and leaves 420 as 420.
	/// </summary>
	static public int ClipScore(int score, Job j) {
		if (score > JobManager.instance.jobTypeDef[j.type].upperPrice) {
			return JobManager.instance.jobTypeDef[j.type].upperPrice;
		} else {
			return score;
		}
	}
	
	/// <summary>
	/// Registers a new grave, links both selected squares to it and spawns its visuals at the first
	/// square, shifted half a square toward the second.
	/// </summary>
	static public Grave Create(Rect selection) {
		
		Grave g = new Grave();
		
		graves.Add(g);
		
		// Half a square along +z centres the pieces between two squares that differ in z; for a
		// width-2 selection, rotating by 90 degrees about y turns this offset into (0.5,0,0) and
		// turns the pieces to match.
		Vector3 offset = new Vector3(0,0,0.5f);
		
		Quaternion rotation = Quaternion.identity;
		if (selection.width == 2) {
			rotation = Quaternion.Euler(0,90,0);
			offset = rotation*offset;
		}
		
		Square[,] squares = GridSelection.GetSquaresFromSelection(selection);
		
		// Flattens the selection into slot x*height+y, so a 2x1 or 1x2 selection fills slots 0 and
		// 1; a larger selection would not fit the two slots.
		g.graveSquares = new Square[2];
		//connect the squares with the grave
		for (int x = 0; x < squares.GetLength(0); x++) {
			for (int y = 0; y < squares.GetLength(1); y++) {
				g.graveSquares[x*squares.GetLength(1)+y] = squares[x,y];
				squares[x,y].grave = g;
			}
		}
		
		g.gravePit = (Transform)UnityEngine.Object.Instantiate(gravePitPrefab, g.graveSquares[0].transform.position+offset, rotation);
		// The mask sits 0.02 above the pit so the two surfaces are not drawn at the same height.
		g.graveMask = (Transform)UnityEngine.Object.Instantiate(graveMaskPrefab, g.graveSquares[0].transform.position+offset+new Vector3(0,0.02f,0), rotation);
		g.graveCover = (Transform)UnityEngine.Object.Instantiate(graveCoverPrefab, g.graveSquares[0].transform.position+offset, rotation);
		// The stink uses the prefab's own rotation rather than the grave's orientation.
		g.stinkObject = (GraveStink)UnityEngine.Object.Instantiate(stinkPrefab,g.graveSquares[0].transform.position+offset,stinkPrefab.transform.rotation);
		
		// Stink starts off; SetHappiness switches it on when the grave loses value.
		g.stinkObject.particleEmitter.emit=false;
		
		// The cover stays hidden until CoverGrave swaps it in for the pit.
		g.graveCover.renderer.enabled = false;
		
		g.digCount = 1;
		
		return g;
		
	}
	
	/// <summary>
	/// Finds the grave's lowest and highest squares and pads them by two squares on every side,
	/// e.g. squares (4,7) and (5,7) give x=2, y=5, width 5+1=6 and height 5+0=5.
	/// </summary>
	static public Rect GetSurroundingSelection(Grave g) {
			
			Square[] sq = g.graveSquares;
			Square botSquare = sq[0];
			Square topSquare = sq[0];
			for (int i = 0; i < sq.Length; i++) {
				// A square becomes the new bottom only if it is no larger on both axes and
				// strictly smaller on at least one; the top test mirrors this with larger.
				if (sq[i].location.x <= botSquare.location.x && sq[i].location.y < botSquare.location.y  
					|| sq[i].location.x < botSquare.location.x && sq[i].location.y <= botSquare.location.y ) {
					botSquare = sq[i];
				}
				if (sq[i].location.x >= topSquare.location.x && sq[i].location.y > topSquare.location.y  
					|| sq[i].location.x > topSquare.location.x && sq[i].location.y >= topSquare.location.y ) {
					topSquare = sq[i];
				}
			}
			
			Rect selection = new Rect(botSquare.location.x-2,botSquare.location.y-2,5+topSquare.location.x-botSquare.location.x,5+topSquare.location.y-botSquare.location.y);
			
			return selection;
	}
	
	//returns whether a grave went down
	static public bool SetGraveForHeadStoneSquare(Square square) {
		// Scans the neighbours at +y, -y, -x and +x in that order and attaches this square's item
		// to the first grave that has no headstone and ends next to the square. The item is turned
		// toward that side, with +y mapped to forward and +x to right, and the method returns
		// false when no neighbour qualifies.
		IntVector2 testLocation = new IntVector2(square.location.x,square.location.y+1);
		if (Grid.InBounds(testLocation)) {
			Square testSquare = Grid.GetSquare(testLocation);
			if (testSquare.HasGrave && testSquare.grave.headStone == null && testSquare.grave.IsNextToEnd(square)) {
				square.item.transform.rotation = Quaternion.LookRotation(Vector3.forward);
				testSquare.grave.SetHeadstone(square.item);
				return true;
			}
		}
		testLocation = new IntVector2(square.location.x,square.location.y-1);
		if (Grid.InBounds(testLocation)) {
			Square testSquare = Grid.GetSquare(testLocation);
			if (testSquare.HasGrave && testSquare.grave.headStone == null && testSquare.grave.IsNextToEnd(square)) {
				square.item.transform.rotation = Quaternion.LookRotation(-Vector3.forward);
				testSquare.grave.SetHeadstone(square.item);
				return true;		
			}
		}
		testLocation = new IntVector2(square.location.x-1,square.location.y);
		if (Grid.InBounds(testLocation)) {
			Square testSquare = Grid.GetSquare(testLocation);
			if (testSquare.HasGrave && testSquare.grave.headStone == null && testSquare.grave.IsNextToEnd(square)) {
				square.item.transform.rotation = Quaternion.LookRotation(-Vector3.right);
				testSquare.grave.SetHeadstone(square.item);
				return true;
			}
		}
		testLocation = new IntVector2(square.location.x+1,square.location.y);
		if (Grid.InBounds(testLocation)) {
			Square testSquare = Grid.GetSquare(testLocation);
			if (testSquare.HasGrave && testSquare.grave.headStone == null && testSquare.grave.IsNextToEnd(square)) {
				square.item.transform.rotation = Quaternion.LookRotation(Vector3.right);
				testSquare.grave.SetHeadstone(square.item);
				return true;
			}
		}
		return false;
	}
	
	static public Grave GetGraveForHeadStoneSquare(Square square) {
		// Uses the same four-neighbour scan as SetGraveForHeadStoneSquare, but matches the grave
		// whose headstone is this square's item; it returns null when none does.
		IntVector2 testLocation = new IntVector2(square.location.x,square.location.y+1);
		if (Grid.InBounds(testLocation)) {
			Square testSquare = Grid.GetSquare(testLocation);
			if (testSquare.HasGrave && testSquare.grave.headStone == square.item && testSquare.grave.IsNextToEnd(square)) {
				return testSquare.grave;
			}
		}
		testLocation = new IntVector2(square.location.x,square.location.y-1);
		if (Grid.InBounds(testLocation)) {
			Square testSquare = Grid.GetSquare(testLocation);
			if (testSquare.HasGrave && testSquare.grave.headStone == square.item&& testSquare.grave.IsNextToEnd(square)) {
				return testSquare.grave;		
			}
		}
		testLocation = new IntVector2(square.location.x-1,square.location.y);
		if (Grid.InBounds(testLocation)) {
			Square testSquare = Grid.GetSquare(testLocation);
			if (testSquare.HasGrave && testSquare.grave.headStone == square.item && testSquare.grave.IsNextToEnd(square)) {
				return testSquare.grave;
			}
		}
		testLocation = new IntVector2(square.location.x+1,square.location.y);
		if (Grid.InBounds(testLocation)) {
			Square testSquare = Grid.GetSquare(testLocation);
			if (testSquare.HasGrave && testSquare.grave.headStone == square.item && testSquare.grave.IsNextToEnd(square)) {
				return testSquare.grave;
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// Wraps every grave's SaveToXml output in a single graves element, in list order.
	/// </summary>
	static public void SaveAllToXml(XmlWriter writer) {
	
		writer.WriteStartElement("graves");
			
		foreach (Grave g in graves) {
			g.SaveToXml(writer);
		}
		writer.WriteEndElement();
	}
	
	/// <summary>
	/// Expects the reader positioned on the graves element. It rebuilds graves in document order
	/// and leaves the reader just past the closing tag, or past the element itself when that
	/// element is empty.
	/// </summary>
	static public void LoadAllFromXml(XmlReader reader) {
		
		if (reader.LocalName == "graves") {
			
			if (!reader.IsEmptyElement) {
			
				while(reader.Read()) {
				
					if (reader.LocalName == "graves" && reader.NodeType == XmlNodeType.EndElement) {
						reader.Read();				
						break;
					}
					
					if (reader.LocalName == "grave") {
						
						
						// Attributes are read before ReadStartElement, since that call moves the
						// reader off the grave element.
						bool assigned = Convert.ToBoolean(reader.GetAttribute("assigned"));
						bool finished = Convert.ToBoolean(reader.GetAttribute("finished"));
						float happiness = XmlConvert.ToSingle(reader.GetAttribute("happiness"));
						int digCount = Convert.ToInt32(reader.GetAttribute("digCount"));
						
						reader.ReadStartElement("grave");
							
						// The mismatch is only logged, and reading goes on with the current node.
						if (reader.LocalName != "graverect") {
							Debug.LogError("Unexpected Xml State near grave");
						}
						
						Rect selection = new Rect();
						selection.x = Convert.ToSingle(reader.GetAttribute("x"));
						selection.y = Convert.ToSingle(reader.GetAttribute("y"));
						selection.width = Convert.ToSingle(reader.GetAttribute("w"));
						selection.height = Convert.ToSingle(reader.GetAttribute("h"));
						
						reader.ReadStartElement("graverect");
						
						SquareItem headstone = null;
						
						if (reader.LocalName == "headstone") {
						
							reader.ReadStartElement("headstone");
							IntVector2 location = SaveLoad.LoadLocation(reader);
							
							// Relies on the saved square already holding its item when graves are
							// loaded.
							headstone = Grid.GetSquare(location).item;
							reader.ReadEndElement();
						}
						
						
						// Create sets digCount to 1 and the loop replays digCount-1 digs so the
						// meshes match the saved depth, e.g. a saved 3 gives two Dig calls and
						// ends at 3.
						Grave g = Grave.Create(selection);
						
						for (int i = 0; i < digCount-1; i++) {
							g.Dig();
						}

						g.assigned = assigned;
						g.finished = finished;
						
						// A null headstone leaves the grave without one, and passing null changes
						// nothing on a fresh grave.
						g.SetHeadstone(headstone);
						
						// Covering has to come after the finished flag is restored, since
						// CoverGrave sets the flag and hides the pit and mask.
						if (g.finished) {
							g.CoverGrave();
						}
						
						// The job element is optional, because SaveToXml writes it only for
						// finished jobs.
						if (reader.LocalName == "job") {
							
							Job job = new Job();
							
							job.LoadFromXml(reader);
							
							g.job = job;
							
							reader.ReadEndElement();
						} 
						
						
						
						// Runs after the job is set, because when happiness is below 1
						// SetHappiness reads the job.
						g.SetHappiness(happiness);
						
												
					}
					
				}
			} else {
				// Moves past an empty graves element so the caller continues with the next node.
				reader.Read();
			}
			
		} else {
			Debug.LogError("Expected graves in loadFile.");
		}
	}
	
	/// <summary>
	/// Writes state attributes, then a graverect for the two squares, then an optional headstone
	/// location and a finished job, all inside one grave element.
	/// </summary>
	public void SaveToXml(XmlWriter writer) {
		
		
		
		writer.WriteStartElement("grave");
			
			writer.WriteStartAttribute("assigned");
				writer.WriteValue(assigned);
			writer.WriteEndAttribute();
				
			writer.WriteStartAttribute("finished");
				writer.WriteValue(finished);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("happiness");
				writer.WriteValue(happiness);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("digCount");
				writer.WriteValue(digCount);
			writer.WriteEndAttribute();
		
		
		writer.WriteStartElement("graverect");
	
		// Whichever square has the smaller x, or the smaller y when x is equal, becomes the
		// origin, so reloading gives the same rect whatever the array order; e.g. squares (6,3)
		// and (5,3) write x=5, y=3, w=2, h=1.
		if (graveSquares[0].location.x < graveSquares[1].location.x) {
			
			writer.WriteStartAttribute("x");
				writer.WriteValue(graveSquares[0].location.x);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("y");
				writer.WriteValue(graveSquares[0].location.y);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("w");
				writer.WriteValue(2);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("h");
				writer.WriteValue(1);
			writer.WriteEndAttribute();
			
		} else if (graveSquares[1].location.x < graveSquares[0].location.x ) {
			
			writer.WriteStartAttribute("x");
				writer.WriteValue(graveSquares[1].location.x);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("y");
				writer.WriteValue(graveSquares[1].location.y);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("w");
				writer.WriteValue(2);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("h");
				writer.WriteValue(1);
			writer.WriteEndAttribute();
		
		} else if (graveSquares[0].location.y < graveSquares[1].location.y ) {
			
			writer.WriteStartAttribute("x");
				writer.WriteValue(graveSquares[0].location.x);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("y");
				writer.WriteValue(graveSquares[0].location.y);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("w");
				writer.WriteValue(1);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("h");
				writer.WriteValue(2);
			writer.WriteEndAttribute();
		
		} else if (graveSquares[1].location.y < graveSquares[0].location.y ) {
			
			writer.WriteStartAttribute("x");
				writer.WriteValue(graveSquares[1].location.x);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("y");
				writer.WriteValue(graveSquares[1].location.y);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("w");
				writer.WriteValue(1);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("h");
				writer.WriteValue(2);
			writer.WriteEndAttribute();
		
		} 
		
		writer.WriteEndElement();
		
		if (headStone != null) {
			writer.WriteStartElement("headstone");
				// Stores only the headstone's square location; loading looks the item up again on
				// that square.
				SaveLoad.SaveLocation(headStone.square.location, writer);
			writer.WriteEndElement();
		}
		
		// Only a finished job is written, so a grave whose job is still in progress reloads
		// without one.
		if (job != null && job.state == JobState.Finished) {
			job.SaveToXml(writer);
		}
		writer.WriteEndElement();
		
		
		
	}
	
	public Rect GetRect() {
		// Builds the rect from the world positions of the two squares and the direction from the
		// first square to the second.
		return GridSelection.GetSelection(graveSquares[0].transform.position,
										graveSquares[1].transform.position - graveSquares[0].transform.position,
										2);
	}
		
	//returns whether grave is finished
	public bool Dig() {
		
		// Deepens the grave by one and swaps its meshes until digsRequired is reached. It returns
		// true at full depth even when no dig happened, e.g. with digsRequired 3 a call at depth 2
		// moves to 3 and returns true.
		if (digCount < digsRequired) {
			digCount++;
			UpdateMesh();
		}
		
		if (digCount >= digsRequired) {
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Undoes one dig; at depth 1 it instead removes the grave and clears all tooltips, and only
	/// that case returns true.
	/// </summary>
	public bool Fill() {
		
		if (digCount > 1) {
			digCount--;
			UpdateMesh();
		} else {
			RemoveGrave();
			Tooltips.UnsetAll();
			
			return true;
		}
		
		return false;
		
	}

	
	/// <summary>
	/// Picks the pit and mask meshes for the current depth, so depth 1 uses index 0 of each array.
	/// </summary>
	public void UpdateMesh() {
		MeshFilter meshfilter = (MeshFilter)gravePit.GetComponent(typeof(MeshFilter));
		meshfilter.mesh = graveMeshes[digCount-1];
		
		meshfilter = (MeshFilter)graveMask.GetComponent(typeof(MeshFilter));
		meshfilter.mesh = graveMasks[digCount-1];
	}

	/// <summary>
	/// Same full-depth test that Dig uses for its result.
	/// </summary>
	public bool IsDone() {
		return digCount >= digsRequired;
	}
	
	/// <summary>
	/// Takes the grave out of the static list, unlinks both squares and destroys the pit, mask,
	/// cover and stink objects.
	/// </summary>
	public void RemoveGrave() {
		graves.Remove(this);
		graveSquares[0].grave = null;
		graveSquares[1].grave = null;
		
		UnityEngine.Object.Destroy(graveMask.gameObject);
		UnityEngine.Object.Destroy(gravePit.gameObject);
		UnityEngine.Object.Destroy(graveCover.gameObject);
		UnityEngine.Object.Destroy(stinkObject.gameObject);
		
	}
		
	/// <summary>
	/// Null clears the current headstone and detaches any SpecialHeadstoneFence on it; a non-null
	/// item becomes the headstone and its fence, if any, is attached.
	/// </summary>
	public void SetHeadstone(SquareItem newHeadstone) {
		
		if (newHeadstone == null) {
			if (headStone != null) {
				SpecialHeadstoneFence specialHeadstoneFence = (SpecialHeadstoneFence)headStone.GetComponent(typeof(SpecialHeadstoneFence));
				if (specialHeadstoneFence) {
					specialHeadstoneFence.AttachToGrave(false);
				}
				
				headStone = null;
			}
		} else {
			headStone = newHeadstone;
			
			SpecialHeadstoneFence specialHeadstoneFence = (SpecialHeadstoneFence)headStone.GetComponent(typeof(SpecialHeadstoneFence));
			if (specialHeadstoneFence) {
				specialHeadstoneFence.AttachToGrave(true);
			}
		}
	}
	
	/// <summary>
	/// Needs a headstone, because its collectible flag and its rotation are both used. Spawns the
	/// coffin matching the job type in the pit, facing the same way as the headstone, and plays its
	/// fall effect.
	/// </summary>
	public void AssignJob(Job job) {
		
		this.job = job;
		
		job.Assign(this);
		
		assigned = true;
		headStone.collectible = false;
		
		if (job.type < JobType.RICH) {
			coffin = (Transform)UnityEngine.Object.Instantiate(coffinPrefabs[0],gravePit.position,headStone.transform.rotation);
		} else {
			coffin = (Transform)UnityEngine.Object.Instantiate(coffinPrefabs[1],gravePit.position,headStone.transform.rotation);
		}
		
		((CoffinFall)coffin.GetComponent(typeof(CoffinFall))).DoFallEffect();
	}
	
	/// <summary>
	/// Restores an assignment from a save without calling job.Assign or the fall effect; a finished
	/// grave gets no coffin, since its cover replaces the pit.
	/// </summary>
	public void AssignFromLoad(Job job) {
		this.job = job;
		assigned = true;
		headStone.collectible = false;
		if (!finished) {
			coffin = (Transform)UnityEngine.Object.Instantiate(coffinPrefabs[job.type < JobType.RICH ? 0 : 1],gravePit.position,headStone.transform.rotation);
		}
	}
	
	/// <summary>
	/// Marks the grave finished, shows the cover in place of the pit and mask, and destroys the
	/// coffin if one exists.
	/// </summary>
	public void CoverGrave() {
		
		finished = true;
		graveCover.renderer.enabled = true;
		gravePit.renderer.enabled = false;
		graveMask.renderer.enabled = false;
		
		if (coffin) {
			UnityEngine.Object.Destroy(coffin.gameObject);
		}
		
	}
	
	/// <summary>
	/// The sum is clamped to 0..1, e.g. 0.8 plus 0.3 becomes 1.
	/// </summary>
	public void AdjustHappiness(float amount) {
		
		float updatedHappiness = Mathf.Clamp01(happiness + amount);
		
		SetHappiness(updatedHappiness);
	}
	
	/// <summary>
	/// Stink emits only while happiness is below 1 and the grave's current score is under the score
	/// recorded at the funeral; its strength then comes from happiness.
	/// </summary>
	public void SetHappiness(float amount) {
		happiness = Mathf.Clamp01(amount);
		
		if (happiness < 1 && job.scoreAtFuneral > Value.ScoreGrave(this,job)) {
			stinkObject.particleEmitter.emit=true;
			stinkObject.StinkFromHappiness(happiness);
		} else {
			stinkObject.particleEmitter.emit=false;
		}
	}
	
	public bool IsNextToEnd(Square end) {
		// With straight-line distances, for a grave at (0,0),(1,0) the square just past the end at
		// (2,0) sums to 1+2=3, while the side square (0,1) gives about 2.41, so only squares
		// touching an end pass.
		float dist = IntVector2.Distance(end.location,graveSquares[0].location) + IntVector2.Distance(end.location,graveSquares[1].location);
		if (dist == 3) { //face to end + diagonal
			return true;
		}
		
		return false;
	}

}
