using UnityEngine;

[AddComponentMenu("Scripts/BossStructure")]
public class BossStructure : MonoBehaviour {
    public GameObject niceVersion;
    public GameObject damagedVersion;

    public ParticleEmitter[] particleEmitters;

	public Rect funeralSquares;   // grid squares a funeral may go to IN ADDITION
    // to x, y being equal to his dest.x + 1, dest.y + 1
    public Transform viewingLocation;
    // start of where the boss appears out of cover. In the roof. Actually fires a ray.
    public Vector2 soulstreamSquare;

    /// <summary>
    /// Every structure starts damaged; only SetInstantly(true) or SetNiceWithParticles switches it
    /// to the nice version.
    /// </summary>
    public void Awake() {
        SetInstantly( false );
    }

	public void SetInstantly(bool nice) {
        // Exactly one of the two versions is active at any time.
        niceVersion.SetActiveRecursively( nice );
        damagedVersion.SetActiveRecursively( !nice );
    }

    [ContextMenu( "Set Nice With Particles" )]
    public void SetNiceWithParticles() {
        SetInstantly( true );

        foreach ( ParticleEmitter p in particleEmitters ) {
            // Empty slots in the array are skipped.
            if ( p != null ) {
                p.Emit( 80 );
            }
        }
    }
}
