/*
 * Base class for scene objects that change as the level changes. InitializeStatics stores one
 * shared array, and UpdateAllWithEffects and UpdateAllInstant call every entry in it, so
 * InitializeStatics has to run before either of them. SwapBlockers lets subclasses switch
 * unpassableArea between blocking and normal squares.
 */
using UnityEngine;

public abstract class LevelUpdater : MonoBehaviour
{
	
	public static LevelUpdater [] levelUpdaters;
	
	public Rect unpassableArea;

	protected abstract void UpdateWithEffects (int level);

	protected abstract void UpdateInstant (int level);
	
	public static void InitializeStatics(LevelUpdater[] levelUpdaters){
		LevelUpdater.levelUpdaters = levelUpdaters;
	}
	
	public static void UpdateAllWithEffects(int level){
		foreach(LevelUpdater lvlUp in levelUpdaters){
			lvlUp.UpdateWithEffects(level);
		}
	}

	public static void UpdateAllInstant(int level){
		foreach(LevelUpdater lvlUp in levelUpdaters){
			lvlUp.UpdateInstant(level);
		}
	}

	/// <summary>
	/// Only squares not already of the target type are replaced, so calling this again with the
	/// same argument changes nothing.
	/// </summary>
	protected void SwapBlockers(bool on){
		if(on){
			//Make all squares in the unpassableArea a blocking square if they aren't already
			Square[] blockedSquares = Grid.FlattenSquareArray(GridSelection.GetSquaresFromSelection (unpassableArea));
			
			foreach(Square sq in blockedSquares){
				if(sq.type != Grid.blockingType){
					Grid.ReplaceSquare(sq.location, Grid.blockingType);
				}
			}
		}
		else if(!on){
			//Make all squares in the unpassableArea normal squares if they aren't already
			Square[] normalSquares = Grid.FlattenSquareArray(GridSelection.GetSquaresFromSelection (unpassableArea));
			
			foreach(Square sq in normalSquares){
				if(sq.type != Grid.normalType){
					Grid.ReplaceSquare(sq.location, Grid.normalType);
				}
			}
		}
	}
}
