/*
 * From the context menu, resets the previous path to white, asks Grid for a path between two
 * random squares and colors it green, adding 0.01 red per step along it.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Tests/Path Test")]
public class PathTest : MonoBehaviour {
	public Square startSquare;
	public Square endSquare;
	
	LinkedList<Square> path;
	
	[ContextMenu("Check Path")]
	void Test() {
		if(path != null) {
			foreach(Square s in path) {
				s.renderer.material.color = Color.white;
			}
		}
		
		startSquare = Grid.GetRandomSquare();
		endSquare = Grid.GetRandomSquare();
		path = Grid.GetPath(startSquare, endSquare);
		
		Color c = Color.green;
		foreach(Square s in path) {
			s.renderer.material.color = c;
			c.r += 0.01f;
		}
	}
}
