/*
 * Builds a flat decal mesh from the squares in squareList, one quad per square, each textured from
 * a 4x4 atlas cell chosen by which of its edge neighbours are also in the list. UpdateMesh
 * classifies each square with ChooseTile, turns the class into an atlas corner with GetUVCoords,
 * writes four vertices and two triangles, and then picks the add or remove material from
 * removeMode. Both the mesh size and the neighbour search come only from squareList.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[AddComponentMenu("Scripts/TiledDecal")]

public class TempTiledDecal : MonoBehaviour {

	public List<Square> squareList;

	public Material addPathMaterial;
	public Material removePathMaterial;

	public bool removeMode;
	
	public void UpdateMesh () {
		
		// The MeshFilter's mesh is cleared and rewritten on every call; an empty squareList leaves
		// an empty mesh with the renderer still enabled.
		Mesh mesh = ((MeshFilter)GetComponent (typeof (MeshFilter))).mesh;
		mesh.Clear ();

		Vector3[] vertices = new Vector3[squareList.Count * 4];
		Vector3[] normals = new Vector3[squareList.Count * 4];
		Vector2[] uvs = new Vector2[squareList.Count * 4];
		int[] triangles = new int[squareList.Count * 6];

		int index = 0;
		
		foreach (Square s in squareList) {

			int tileNum = ChooseTile (s);
			Vector2 uvStartPoint = GetUVCoords (tileNum);

			// Centres the unit quad on the square: a square at (3,5) spans x 2.5 to 3.5 and z 4.5
			// to 5.5, lifted 0.01 above the ground.
			Vector3 offset = new Vector3 (s.location.x-0.5f, 0.01f, s.location.y-0.5f);
			
			vertices [index*4] = offset + new Vector3 (0, 0, 0);
			vertices [index*4+1] = offset + new Vector3 (1, 0, 0);
			vertices [index*4+2] = offset + new Vector3 (0, 0, 1);
			vertices [index*4+3] = offset + new Vector3 (1, 0, 1);
			
			uvs [index*4] = uvStartPoint;
			uvs [index*4+1] = uvStartPoint + new Vector2 (0.25f, 0);
			uvs [index*4+2] = uvStartPoint + new Vector2 (0, 0.25f);
			uvs [index*4+3] = uvStartPoint + new Vector2 (0.25f, 0.25f);
			
			for (int i = 0; i < 4; i++) {
				normals [index*4+i] = Vector3.up;
			}
			
			// Triangles (0,3,1) and (0,2,3) are wound clockwise when seen from +Y, so the quad's
			// front face points up.
			triangles [index*6] = index*4;
			triangles [index*6+1] = index*4+3;
			triangles [index*6+2] = index*4+1;
			
			triangles [index*6+3] = index*4;
			triangles [index*6+4] = index*4+2;
			triangles [index*6+5] = index*4+3;
			
			index++;
		}
		
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		
		renderer.enabled = true;

		if (removeMode) {
			renderer.material = removePathMaterial;
		} else {
			renderer.material = addPathMaterial;
		}
	}

	public int ChooseTile(Square s) {
		bool[] neighbors = new bool[9]; // signifies what is in a 3x3 grid around the tile
		
		// Each call scans the whole list. Row 0 of the 3x3 grid is y+1: index 0 is (-1,+1), 1 is
		// (0,+1), 2 is (+1,+1), 3 is (-1,0), 5 is (+1,0), 6 is (-1,-1), 7 is (0,-1) and 8 is
		// (+1,-1). A second square at s's own location gives diff (0,0) and sets nothing.
		foreach (Square t in squareList) {
			if (s == t) {
				continue;
			}

			IntVector2 diff = t.location - s.location;

			if (diff.x == 0) {
				if (diff.y == 1) {
					neighbors[1] = true;
				} else if (diff.y == -1) {
					neighbors[7] = true;
				}
			} else if (diff.y == 0) {
				if (diff.x == 1) {
					neighbors[5] = true;
				} else if (diff.x == -1) {
					neighbors[3] = true;
				}
			} else if (diff.y == 1 || diff.y == -1) {
				if (diff.x == 1 || diff.x == -1) {
					if (diff.y + diff.x == 2) {
						neighbors[2] = true;
					} else if (diff.y + diff.x == -2) {
						neighbors[6] = true;
					} else if (diff.x == -1) {
						neighbors[0] = true;
					} else {
						neighbors[8] = true;
					}
				}
			}
		}

		// compare fours
		if (neighbors[1] && neighbors[3] && neighbors[5] && neighbors[7]) {
			// The checks run from most edge neighbours to fewest, and only indices 1, 3, 5 and 7
			// decide the tile; for example, neighbours above and to the right only match the
			// 1-and-5 test and give tile 7.
			return 5;
		} 
		// compare threes
		if (neighbors[1] && neighbors[3] && neighbors[5]) {
			return 8;
		} 
		if (neighbors[1] && neighbors[3] && neighbors[7]) {
			return 6;
		} 
		if (neighbors[1] && neighbors[5] && neighbors[7]) {
			return 4;
		} 
		if (neighbors[3] && neighbors[5] && neighbors[7]) {
			return 2;
		} 
		// compare twos
		if (neighbors[1] && neighbors[3]) {
			return 9;
		} 
		if (neighbors[1] && neighbors[5]) {
			return 7;
		} 
		if (neighbors[1] && neighbors[7]) {
			return 14;
		} 
		if (neighbors[3] && neighbors[5]) {
			return 11;
		} 
		if (neighbors[3] && neighbors[7]) {
			return 3;
		} 
		if (neighbors[5] && neighbors[7]) {
			return 1;
		} 
		// compare ones
		if (neighbors[1]) {
			return 15;
		} 
		if (neighbors[3]) {
			return 12;
		} 
		if (neighbors[5]) {
			return 10;
		} 
		if (neighbors[7]) {
			return 13;
		} 
		// compare zeroes
		return 16;
	}
	
	/// <summary>
	/// Maps a tile number to the lower-left UV corner of its 0.25-wide atlas cell; tile 7 gives (0,
	/// 0.25), so its quad samples u 0 to 0.25 and v 0.25 to 0.5.
	/// </summary>
	public Vector2 GetUVCoords(int tileNum) {
		switch (tileNum) {
		case 1:
			return new Vector2 (0f, 0.75f);
		case 2:
			return new Vector2 (0.25f, 0.75f);
		case 3:
			return new Vector2 (0.5f, 0.75f);
		case 4:
			return new Vector2 (0f, 0.5f);
		case 5:
			return new Vector2 (0.25f, 0.5f);
		case 6:
			return new Vector2 (0.5f, 0.5f);
		case 7:
			return new Vector2 (0f, 0.25f);
		case 8:
			return new Vector2 (0.25f, 0.25f);
		case 9:
			return new Vector2 (0.5f, 0.25f);
		case 10:
			return new Vector2 (0, 0);
		case 11:
			return new Vector2 (0.25f, 0);
		case 12:
			return new Vector2 (0.5f, 0);
		case 13:
			return new Vector2 (0.75f, 0.75f);
		case 14:
			return new Vector2 (0.75f, 0.5f);
		case 15:
			return new Vector2 (0.75f, 0.25f);
		case 16:
			return new Vector2 (0.75f, 0f);
		default:
			return new Vector2 (0.75f, 0.75f);
		} 
	}
}
