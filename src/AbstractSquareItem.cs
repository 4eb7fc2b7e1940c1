using UnityEngine;

/// <summary>
/// Abstract class for grid item attached onto a specific square
/// </summary>
[AddComponentMenu( "Valuables/AbstractSquareItem" )]
public class AbstractSquareItem : MonoBehaviour {

    // State-based properties
    public bool collectible;
}
