/*
 * Scores a grave as an integer: the value of its headstone plus each surrounding square's floor
 * and item, bonuses for having no neighbouring grave and for a connected path, minus a penalty if
 * the job saw a zombie, never below 0. The job-dependent amounts scale the job type's lowerPrice
 * by difficulty factors and are skipped when the job is null.
 */
using UnityEngine;

[AddComponentMenu( "Scripts/Value" )]
public class Value : MonoBehaviour {
	public static int ScoreGrave( Grave grave, Job j ) {

        int pathBonus = 0;
        bool neighborGrave = false;

        // Headstones
        int total = 0;
        if ( grave.headStone != null ) {
			total += ScoreItem( grave.headStone.type, j );
		}

		// Grave Squares
		Rect surrounding = Grave.GetSurroundingSelection( grave );
		Square[] squares = Grid.FlattenSquareArray( GridSelection.GetSquaresFromSelection( surrounding ) );
		foreach ( Square s in squares ) {
			// Path
			if ( s.tileType == TileType.DirtPath && s.ConnectedPath && pathBonus == 0 ) { pathBonus = 1; }
            if ( s.tileType == TileType.CobblePath && s.ConnectedPath ) { pathBonus = 2; }

            // Any other grave in the surrounding area cancels the space bonus.
            if ( s.HasGrave && s.grave != grave ) { neighborGrave = true; }

            // Type of floor
			total += ScoreItem( s.type, j );

			// Items placed on top of the floor
			if ( s.item != null && s.item.type.category != StockCategory.Headstone ) { total += ScoreItem( s.item.type, j ); }
		}


        total += ScoreGraveNearby( neighborGrave, j );
        total += ScorePathNearby( pathBonus, j );

        if ( j != null && j.sawZombie ) {
            // At least 1 is taken off: a total of 20 with sawZombiePercentage 0.25 loses 5 and
            // becomes 15.
            total -= Mathfx.Max( 1, (int)( total * Difficulty.Get().sawZombiePercentage ) );
        }

		return Mathfx.Max( 0, total );
	}

    public static int ScoreGraveNearby( bool graveNearby, Job j ) {
        if ( !graveNearby && j != null ) {
            return Mathfx.Max( 1, (int)( j.GetTypeDef().lowerPrice * Difficulty.Get().spaceBonus ) );
        }
        return 0;
    }

    public static int ScorePathNearby( int bestNearPathType, Job j ) {
        if ( bestNearPathType > 0 && j != null ) {
            // e.g. lowerPrice 40, pathBonus 0.1 and cobble level 2 give (int)8 = 8; the floor
            // keeps a connected path worth at least its level.
            return Mathfx.Max( bestNearPathType, (int)( j.GetTypeDef().lowerPrice * Difficulty.Get().pathBonus * bestNearPathType ) );
        }
        return 0;
    }


    /// <summary>
    /// Floor types score their base value whatever the job.
    /// </summary>
    public static int ScoreItem( SquareType item, Job j ) {
        return item.Value;
    }

	/// <summary>
	/// Order of cases: no job gives the base value; magic items replace it with lowerPrice times
	/// magicMultiplier; liked items add a like bonus to it; disliked items return only a negative
	/// penalty; an item both liked and disliked counts as liked.
	/// </summary>
	public static int ScoreItem( SquareItemType type, Job j ) {
        if ( j == null ) {
            return type.Value;
        }

        if ( type.magic ) {
            return Mathfx.Max( 1, (int)( j.GetTypeDef().lowerPrice * type.magicMultiplier ) );
        }

		bool likes = false, dislikes = false;
		for ( int i = 0; i < j.likes.Length; i++ ) {
			if ( type == j.likes[i] ) { likes = true; }
		}
		for ( int i = 0; i < j.dislikes.Length; i++ ) {
			if ( type == j.dislikes[i] ) { dislikes = true; }
		}

		if ( likes ) {
			return type.Value + Mathfx.Max( 1, (int)( j.GetTypeDef().lowerPrice * Difficulty.Get().likeBonus ) );
		}
		else if ( dislikes ) {
			return -Mathfx.Max( 1, (int)( j.GetTypeDef().lowerPrice * Difficulty.Get().dislikeBonus ) );
		}
		else {
			return type.Value;
		}
	}
}
