// Stand-in for Unity's engine (not Unity): Mesh and MeshFilter; the geometry is kept, never drawn.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		internal MeshFilter owner;

		public void Clear() {
			vertices = new Vector3[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
			colors = new Color[0];
		}

		public Bounds bounds {
			get {
				if (vertices.Length == 0) return new Bounds();
				Vector3 lo = vertices[0], hi = vertices[0];
				foreach (Vector3 v in vertices) {
					lo = new Vector3(Mathf.Min(lo.x, v.x), Mathf.Min(lo.y, v.y), Mathf.Min(lo.z, v.z));
					hi = new Vector3(Mathf.Max(hi.x, v.x), Mathf.Max(hi.y, v.y), Mathf.Max(hi.z, v.z));
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// As Unity: the first read gives this filter its own copy of the shared mesh (also after Instantiate).
		public Mesh mesh {
			get {
				if (sharedMesh != null && sharedMesh.owner == this) return sharedMesh;
				Mesh own = new Mesh();
				if (sharedMesh != null) {
					own.name = sharedMesh.name + " Instance";
					own.vertices = (Vector3[])sharedMesh.vertices.Clone();
					own.normals = (Vector3[])sharedMesh.normals.Clone();
					own.uv = (Vector2[])sharedMesh.uv.Clone();
					own.triangles = (int[])sharedMesh.triangles.Clone();
					own.colors = (Color[])sharedMesh.colors.Clone();
				}
				own.owner = this;
				return sharedMesh = own;
			}
			set { sharedMesh = value; }
		}
	}
}
