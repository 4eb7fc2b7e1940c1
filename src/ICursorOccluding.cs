/*
 * Lets a component say whether it covers a given screen position.
 */
using UnityEngine;

public interface ICursorOccluding {
	bool OccludesPosition(Vector2 position);
}
