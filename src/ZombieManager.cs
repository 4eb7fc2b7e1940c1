/*
 * Keeps grave happiness in step with the game clock and turns unhappy graves into zombies. A
 * coroutine begun in Start calls Trigger once per second: id 1 shifts happiness, then id -1 spawns
 * a zombie on each grave at zero happiness or sends an existing one home. As a registered cleanup
 * it also applies, at each day end, the happiness change for the hours from its last update to the
 * next morning. ZomBGone blows up every zombie and restores its grave to full happiness.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu( "Zombies/Zombie Manager" )]
public class ZombieManager : MonoBehaviour, IEvent, ICleanup {

    static ZombieManager instance;

    public float[] zombieTimes = new float[] { 10 };
    public GameObject zombieExplosion;
    public float explosionDelay = 1f;

    public Zombie[] zombiePrefabs;

    /// <summary>
    /// Hour of day at the last Trigger(1); Cleanup uses it to cover the hours left until the next
    /// morning.
    /// </summary>
    int lastUpdate;

    // ZomB-Gone!
    public int zombgonRewardIndex;
    public AudioClip zombieExplosionSound;
    public float explosionVolume = 2f;

    public static void ZomBGone() {
        instance.StartCoroutine( instance.ZomBGoneLoop() );
    }

    IEnumerator ZomBGoneLoop() {
        Player.audioSource.PlayOneShot( zombieExplosionSound, explosionVolume );
        yield return new WaitForSeconds( explosionDelay );
        
        foreach ( Grave grave in Grave.graves ) {
            if ( grave.zombie ) {
                Instantiate( instance.zombieExplosion, grave.zombie.transform.position, Quaternion.identity );
                grave.zombie.Cleanup();
                grave.zombie = null;
                // Full happiness keeps the next Trigger(-1) from spawning another zombie here at
                // once.
                grave.happiness = 1f;
            }
        }
    }


    protected void Awake() {
        // The first ZombieManager to awake stays the instance; later ones only log an error.
        if ( instance != null ) {
            Debug.LogError( "ZombieManager already exists!" );
        }
        else {
            instance = this;
        }
    }

    protected IEnumerator Start() {
        TimeManager.RegisterCleanup( this );

        while ( true ) {
            yield return new WaitForSeconds( 1f );
            Trigger( 1 );
            Trigger( -1 );
        }
    }

    public void Trigger( int id ) {
        if ( id == -1 ) {
            // Set
            foreach ( Grave grave in Grave.graves ) {
                // Only exactly 0 spawns a zombie; any higher value sends an existing zombie home.
                if ( grave.happiness == 0 ) {
                    if ( grave.zombie == null ) {
                        SpawnZombie( grave );
                    }
                }
                else {
                    if ( grave.zombie != null ) {
                        grave.zombie.GoHome( grave );
                    }
                }
            }
        }
        else {
            lastUpdate = (int)( TimeManager.TimeOfDay / 3600 );
            // Each second the clock moves timeSpeed game seconds, or timeSpeed/3600 hours; divided
            // by 24 this is the fraction of a day passed, e.g. timeSpeed 60 gives 1/1440.
            ReduceHappiness( ( 1f / 24f ) * ( 1f / ( 3600f / TimeManager.instance.timeSpeed ) ) );
        }
    }

    public void Cleanup() {
        // e.g. dayStarts 8 and lastUpdate 20 give (24 + 8 − 20) / 24 = 0.5, the half day from
        // 20:00 to 08:00.
        ReduceHappiness( ( 24 + TimeManager.instance.dayStarts - lastUpdate ) / 24f );
        lastUpdate = (int)TimeManager.instance.dayStarts;

        if ( ProgressRewardManager.HasReward( zombgonRewardIndex ) ) {
            Player.tools.hasZombieGone = true;
        }
    }

    public void CleanupForLoad() {
        Cleanup();
    }

    /// <summary>
    /// A grave loses happiness only when assigned, scoring below its funeral score and with zombies
    /// allowed; every other grave gains the same amount.
    /// </summary>
    void ReduceHappiness( float amount ) {
        foreach ( Grave grave in Grave.graves ) {
            if ( grave.assigned && grave.job.scoreAtFuneral > Value.ScoreGrave( grave, grave.job ) && Tutorials.ZombiesAllowed() ) {
                grave.AdjustHappiness( -amount );
            }
            else {
                grave.AdjustHappiness( amount );
            }
        }
    }


    void SpawnZombie( Grave grave ) {
        Tutorials.ShowTip( "zombie" );
        // A random prefab appears 1.6 units above the pit, and collisions between the pit and the
        // zombie are ignored.
        grave.zombie = (Zombie)Instantiate( zombiePrefabs[Randomx.Index( zombiePrefabs )], grave.gravePit.position + ( Vector3.up * 1.6f ), grave.gravePit.rotation );
        Physics.IgnoreCollision( grave.gravePit.collider, grave.zombie.collider );
    }
}
