/*
 * Empty abstract Unity component, listed under the Valuables component menu.
 */
using UnityEngine;


[AddComponentMenu( "Valuables/AbstractSquare" )]
public abstract class AbstractSquare : MonoBehaviour {
}
