/*
 * Shows the hover highlight and tooltip for a grave. On mouse enter it finds the grave on this
 * object's grid square, highlights a padded area around it and registers with Tooltips; mouse exit
 * and disable undo both. Tooltip draws one of three layouts: an empty, unassigned grave lists its
 * value for each queued job that has no grave, an assigned but unfinished grave shows its job's
 * value, and any other grave compares its current value with its value at the funeral and warns
 * about zombies. Values are coloured against the job type's price band.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GraveInfo")]
public class GraveInfo : MonoBehaviour, ITooltipped
{
	public static Texture happyGraphic;
	public static Texture unhappyGraphic;
	public static Texture zombieGraphic;
	public static Texture restoredValueGraphic;

	private void OnMouseEnter() {
		// Expects the square under this object to hold a grave, since the padded selection is
		// built from it.
		Square square = Grid.WorldToGridSquare(transform.position);
		Grave g = square.grave;
		GridSelection.ShowSelection(GridSelection.Layer.Grave, Grave.GetSurroundingSelection(g));
		Tooltips.Set(this);
	}
	
	private void OnMouseExit() {
		GridSelection.HideSelection(GridSelection.Layer.Grave);
		Tooltips.Unset(this);
	}
	
	/// <summary>
	/// The tooltip always asks for a fixed 250x250 area.
	/// </summary>
	public Vector2 TooltipSize() {
		
		Vector2 size = new Vector2(250,250);
		
		return size;
	}
	
	public void Tooltip() {
		
		Square square = Grid.WorldToGridSquare(transform.position);
		Grave g = square.grave;
		
		if (!g.finished && !g.assigned) {
			
			Rect location = new Rect(0,0,210,20);
			GUI.Label(location,"Here lies...", "Centered");
			
			location = new Rect(0,20,210,25);
			GUI.Label(location,"An Empty Grave", "Header");
			
			location = new Rect(10,40,190,20);
			GUI.Label(location,"", "HorizontalRule Simple");
			
			
			// The section header is drawn once, and only when at least one queued job still lacks
			// a grave.
			if (JobManager.instance.jobQueue.Count > 0) {
				
				foreach (Job j in JobManager.instance.jobQueue) {
					if (j.grave == null) {
						location = new Rect(15,60,180,20);
						GUI.Label(location,"Grave Value:","Grave Tooltip Section");
						break;
					}
				}
				
				// The row counter moves only for jobs that are drawn, so rows stack without gaps
				// at y = 80 + 20*n.
				int lineNumber = 0;
				foreach (Job j in JobManager.instance.jobQueue) {
					
					if (j.grave != null) {
						continue;
					}
					
					
					GUI.contentColor = Color.white;
					
					
					location = new Rect(15,80+lineNumber*20,120,20);
					GUI.Label(location, j.name, "Grave Tooltip Line");
					
					int score = Value.ScoreGrave(g,j);
					
					JobTypeDef jDef = JobManager.instance.jobTypeDef[j.type];
					
					// Red marks a score below the lower price, yellow one above the upper price
					// and green one within the band, e.g. with a band of 100..300 a score of 350
					// shows yellow.
					if (score < jDef.lowerPrice) {
						
						GUI.contentColor = Color.red;
						
					} else if (score > jDef.upperPrice) {
						
						GUI.contentColor = Color.yellow;
						
					} else { //Normal Price
						
						GUI.contentColor = Color.green;			
						
					}
					
					
					
					location = new Rect(15,80+lineNumber*20,180,20);
					GUI.Label(location,"$"+GraveyardGUI.Cash(score), "Grave Tooltip Line");
					
					lineNumber++;
				}
				// Resets the tint so later GUI drawing is not coloured.
				GUI.contentColor = Color.white;
			}
		} else if ( g.assigned && !g.finished) {
			
			// Shows the value this grave would fetch for its reserved job, using the same colour
			// bands.
			Rect location = new Rect(0,0,210,20);
			GUI.Label(location,"Reserved for...", "Centered");
			
			location = new Rect(0,20,210,25);
			GUI.Label(location,g.job.name, "Header");
			
			location = new Rect(10,40,190,20);
			GUI.Label(location,"", "HorizontalRule Simple");
			
			location = new Rect(15,60,180,20);
			GUI.Label(location,"Grave Value:","Grave Tooltip Section");
			
			int score = Value.ScoreGrave(g,g.job);
			
			JobTypeDef jDef = JobManager.instance.jobTypeDef[g.job.type];
			
			if (score < jDef.lowerPrice) {
						
				GUI.contentColor = Color.red;
						
			} else if (score > jDef.upperPrice) {
						
				GUI.contentColor = Color.yellow;
						
			} else { //Normal Price
						
				GUI.contentColor = Color.green;			
						
			}
			
			location = new Rect(15,80,180,20);
			GUI.Label(location,"$"+GraveyardGUI.Cash(score), "Grave Tooltip Line");

			GUI.contentColor = Color.white;
			
		} else {
			
			// Any other grave: the current score is compared with the score recorded at the
			// funeral.
			int score = Value.ScoreGrave(g,g.job);
			
			Rect location = new Rect(0,0,210,20);
			GUI.Label(location,"Here lies...", "Centered");
			
			location = new Rect(0,20,210,25);
			GUI.Label(location,g.job.name,"Header");
			
			location = new Rect(10,40,190,20);
			GUI.Label(location,"", "HorizontalRule Simple");
		
			Rect graphicRect = new Rect(50,50,136,36);
			bool zombieRestored = false;
			// With a zombie present, a score back at or above the funeral value shows the happy
			// graphic and the returning message; the zombie graphic appears only while zombies are
			// allowed.
			if (g.zombie) {
				if (score >= g.job.scoreAtFuneral) {
					GUI.Label(graphicRect,happyGraphic);
					zombieRestored = true;
				} else if (Tutorials.ZombiesAllowed()) {
					GUI.Label(graphicRect,zombieGraphic);
				}
			} else if (score < g.job.scoreAtFuneral && Tutorials.ZombiesAllowed()) {
				GUI.Label(graphicRect,unhappyGraphic);
			} else {
				GUI.Label(graphicRect,happyGraphic);
			}
			
			// Light red tint for values that fell below the funeral score and for zombie warnings.
			Color emergencyColor = new Color(1.0f,0.6f,0.6f);
			
			
			location = new Rect(15,90,185,200);
		
			GUILayout.BeginArea(location);
				
				GUILayout.BeginHorizontal();
					GUILayout.Label("Plot Value:","Grave Tooltip Section");
					GUILayout.FlexibleSpace();
					
						// The tint covers only the value label and is reset right after it.
						if (score < g.job.scoreAtFuneral) {
							GUI.color = emergencyColor;
						}
					
					GUILayout.Label("$"+GraveyardGUI.Cash(score),"Grave Tooltip Section");
			
					GUI.color = Color.white;
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal();
					
					GUILayout.Label("Was:","Grave Tooltip Section");
					GUILayout.FlexibleSpace();
					GUILayout.Label("$"+GraveyardGUI.Cash(g.job.scoreAtFuneral),"Grave Tooltip Section");
					
				GUILayout.EndHorizontal();				
				
				// The zombie warning branches leave the tint set; it is reset after this block.
				if (zombieRestored) {
					GUILayout.BeginHorizontal();
						
						GUILayout.FlexibleSpace();
						GUILayout.Label(restoredValueGraphic);
						GUILayout.Label("The zombie is returning!","Grave Tooltip Section");
						
						GUILayout.FlexibleSpace();
						
					GUILayout.EndHorizontal();
				} else if (g.zombie) {
					GUILayout.BeginHorizontal();
						GUI.color = emergencyColor;
						
						GUILayout.Label("Restore the value to stop the zombie!","Grave Tooltip Section");
					GUILayout.EndHorizontal();
				} else if (score < g.job.scoreAtFuneral && Tutorials.ZombiesAllowed()) {
					GUILayout.BeginHorizontal();
						GUI.color = emergencyColor;
						
						GUILayout.Label("Restore the value or a zombie will appear!","Grave Tooltip Section");
					GUILayout.EndHorizontal();
				}
				GUI.color = Color.white;
			
			GUILayout.EndArea();
			
			
		}
	}
	
	/// <summary>
	/// Fixed order value reported to Tooltips.
	/// </summary>
	public int Order
    {
      get
      {
        return 1;
      }
    }
	
	public Color TipColor {
		get {
			return Color.white;
		}
	}
	
	/// <summary>
	/// Removes the highlight and tooltip so they do not stay on screen when this object is disabled
	/// while hovered.
	/// </summary>
	protected void OnDisable() {
		GridSelection.HideSelection(GridSelection.Layer.Grave);
		Tooltips.Unset(this);
	}

}
