/*
 * Draws a selection outline on the grid. Each component registers itself in a static slot per
 * Layer in Awake, and the static ShowSelection and HideSelection calls reach it by layer to
 * rebuild or hide its mesh. ShowSelection turns a rect of cells into four outward-leaning walls
 * that fade from the selection colour at the ground to clear at the top. GetSelection and
 * GetSquaresFromSelection turn a position and facing into such a rect, and a rect into squares,
 * using grid coordinates directly as world x and z with square centres on integers.
 */
using System;
using UnityEngine;

/// <summary>
/// The attached GameObject will display a selection rectangle over
/// squares of the grid.
/// </summary>
[AddComponentMenu("Grid/GridSelection")]
[RequireComponent(typeof(MeshFilter))]
public class GridSelection : MonoBehaviour {
	public float altitude 				= 0.5f;
	public float flaring	 			= 0.2f;	// Difference from square until draw

	public Color defaultColor;
	
	private MeshFilter meshFilter;
	
	private static GridSelection[]	instances;

	public enum Layer {
		Grave,
		Tool
		// We could have many selection layers
	}
	
	public Layer layer;
	
	
	public void Awake() {
		if (instances == null) {
			// The array is sized once, to the number of Layer values; a later component on the
			// same layer overwrites the earlier one's slot.
			instances = new GridSelection[Enum.GetValues(typeof(Layer)).Length];
		}
		
		// Save our static instance
		instances[(int)layer] = this;
		
		// Save our meshFilter
		meshFilter = GetComponent(typeof(MeshFilter)) as MeshFilter;
	}
	
	/// <summary>
	/// Builds a one-square-wide strip of length squares that starts at the rounded position and
	/// runs along the dominant axis of direction. Adding 0.5 before the int cast rounds
	/// non-negative coordinates. For position (3.6, 0, 2.2), direction (-1, 0, 0) and length 3,
	/// location becomes x 4, z 2, and the rect covers x 2 to 4. A direction that passes none of the
	/// three thresholds, including a zero vector, falls to the -z case.
	/// </summary>
	public static Rect GetSelection(Vector3 position, Vector3 direction, int length) {
		Vector3 location = position + new Vector3(0.5f, 0, 0.5f);
		
		direction = direction.normalized;
		
		if (direction.x > 0.5f) {
			return new Rect((int)location.x, (int)location.z, 		length, 		1);
		} else if (direction.x < -0.5f) {
			return new Rect((int)location.x - (length - 1), (int)location.z, 		length, 		1);
		} else if (direction.z > 0.5f) {
			return new Rect((int)location.x, (int)location.z, 		1, 				length);
		} else {
			return new Rect((int)location.x, (int)location.z - (length - 1), 		1, 				length);
		}
	}
	
	/// <summary>
	/// The array is sized by the truncated width and height, and cells outside the grid come back
	/// null from GetSquare.
	/// </summary>
	public static Square[,] GetSquaresFromSelection(Rect select)
	{
		Square[,] result = new Square[(int)select.width, (int)select.height];
		
		for(int i = 0; i < select.width; i++)
		{
			for(int j = 0; j < select.height; j++)
			{
				result[i, j] = Grid.GetSquare(new IntVector2((int)select.x + i, (int)select.y + j));
			}
		}
		
		return result;
	}
	
	public static void HideSelection(Layer selectionLayer)
	{
		instances[(int)selectionLayer].renderer.enabled 	= false;
	}
	
	public static Rect ScreenRectFromSelection(Rect select)
	{
		Vector2[] pts = new Vector2[4];
		// Corners sit half a square outside the cell centres, so the projected box encloses whole
		// squares before BoundPoints takes its bounds.
		pts[0] = Camera.main.WorldToScreenPoint(new Vector3(	select.x - 0.5f,						0, select.y - 0.5f						));
		pts[1] = Camera.main.WorldToScreenPoint(new Vector3(	select.x - 0.5f,						0, select.y - 0.5f + select.height	));
		pts[2] = Camera.main.WorldToScreenPoint(new Vector3(	select.x - 0.5f + select.width,		0, select.y - 0.5f						));
		pts[3] = Camera.main.WorldToScreenPoint(new Vector3(	select.x - 0.5f + select.width, 	0, select.y - 0.5f + select.height	));
		
		return Mathfx.BoundPoints(pts);
	}
	
	public static void ShowSelection(Layer selectionLayer, Rect select)
	{
		ShowSelection(selectionLayer, select, instances[(int)selectionLayer].defaultColor);
	}
	
	public static void ShowSelection(Layer selectionLayer, Rect select, Color selectionColor) {
		Mesh mesh = instances[(int)selectionLayer].meshFilter.mesh;
		float flaring = instances[(int)selectionLayer].flaring;
		float altitude = instances[(int)selectionLayer].altitude;
		
		// Clears the previous rect's data before the new arrays are assigned.
		mesh.Clear();
		
		Vector3 origin = new Vector3(select.x - 0.5f, 0, select.y - 0.5f);

		// Each wall has four vertices. Even indices lie on the ground along the rect's edge, and
		// odd ones rise by altitude and lean outward by flaring.
		mesh.vertices = new Vector3[] {
			// North wall
			origin,
			origin + new Vector3 ( -flaring,						altitude,	-flaring				),
			origin + new Vector3 ( select.width + 0,				0, 			0						),
			origin + new Vector3 ( select.width + flaring,			altitude, 	-flaring				),
			// East wall
			origin + new Vector3 ( select.width + 0, 				0, 			0						),
			origin + new Vector3 ( select.width + flaring,			altitude, 	-flaring				),
			origin + new Vector3 ( select.width + 0, 				0, 			select.height			),
			origin + new Vector3 ( select.width + flaring,			altitude, 	select.height + flaring	),
			// South wall
			origin + new Vector3 ( select.width + 0, 				0, 			select.height			),
			origin + new Vector3 ( select.width + flaring,			altitude, 	select.height + flaring	),
			origin + new Vector3 ( 0, 								0, 			select.height			),
			origin + new Vector3 ( -flaring,						altitude, 	select.height + flaring	),
			// West wall
			origin + new Vector3 (									0, 			0,			select.height			),
			origin + new Vector3 (									-flaring,	altitude, 	select.height + flaring	),
			origin	+ new Vector3 (									0,			0, 			0						),
			origin + new Vector3 ( 									-flaring,	altitude, 	-flaring				)
		};
		
		// Each wall's four normals point away from the rect, in the same order as the vertices.
		mesh.normals = new Vector3[] {
			Vector3.back,
			Vector3.back,
			Vector3.back,
			Vector3.back,
			
			Vector3.right,
			Vector3.right,
			Vector3.right,
			Vector3.right,
			
			Vector3.forward,
			Vector3.forward,
			Vector3.forward,
			Vector3.forward,
			
			Vector3.left,
			Vector3.left,
			Vector3.left,
			Vector3.left
		};
		
		Vector2[] uv = new Vector2[] {
			// North wall
			new Vector2 ( -select.width + flaring	, -select.height + flaring	),
			new Vector2 ( -select.width, -select.height),
			new Vector2 ( select.width - flaring	, -select.height + flaring	),
			new Vector2 ( select.width, -select.height),
			// East wall
			new Vector2 ( select.width - flaring	, -select.height + flaring	),
			new Vector2 ( select.width, -select.height),
			new Vector2 ( select.width - flaring	, select.height - flaring	),
			new Vector2 ( select.width, select.height),
			// South wall
			new Vector2 ( select.width - flaring	, select.height - flaring	),
			new Vector2 ( select.width, select.height),
			new Vector2 ( -select.width + flaring	, select.height - flaring	),
			new Vector2 ( -select.width, select.height),
			// West wall
			new Vector2 ( -select.width + flaring	, select.height - flaring	),
			new Vector2 ( -select.width, select.height),
			new Vector2 ( -select.width + flaring	, -select.height + flaring	),
			new Vector2 ( -select.width, -select.height)
		};
		
		Color[] colors = new Color[16];
		
		for(int i = 0; i < colors.Length; i++)
		{
			// Ground vertices get the selection colour and top vertices get clear, so each wall
			// fades upward.
			colors[i] = (i % 2 == 0) ? selectionColor : Color.clear;
		}
		
		// Two triangles per wall; the pattern is reused for each wall by adding four to every
		// index, giving 24 indices in total.
		int[] singleFaceTris = new int[] { 0, 1, 2, 2, 1, 3 };
		int[] tris = new int[ singleFaceTris.Length * 4 ];
		
		for (int i = 0; i < 4; i++) {
			for (int q = 0; q < singleFaceTris.Length; q++) {
				tris[i * singleFaceTris.Length + q] = singleFaceTris[q] + i * 4;
			}
		}
		
		mesh.uv = uv;
		mesh.triangles = tris;
		mesh.colors = colors;
		
		instances[(int)selectionLayer].renderer.enabled = true;
	}
}
