/*
 * Short and full names, an icon and a description for display.
 */
using UnityEngine;

public interface INamed {
	string ShortName { get; }
	string FullName { get; }
	Texture2D Icon { get; }
	string Description { get; }
}
