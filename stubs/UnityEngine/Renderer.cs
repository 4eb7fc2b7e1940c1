// Stand-in for Unity's engine (not Unity): Renderer, MeshRenderer and Material; data only, nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];

		public Material sharedMaterial {
			get { return mats.Length > 0 ? mats[0] : null; }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}

		// As Unity: the first read gives this renderer its own copy of the shared material (also after Instantiate).
		public Material material {
			get {
				if (mats.Length == 0) mats = new Material[1];
				mats[0] = Own(mats[0]);
				return mats[0];
			}
			set { sharedMaterial = value; }
		}

		Material Own(Material m) {
			if (m != null && m.owner == this) return m;
			Material own = m != null ? new Material(m) : new Material();
			own.owner = this;
			return own;
		}

		public Bounds bounds {
			get {
				MeshFilter mf = GetComponent(typeof(MeshFilter)) as MeshFilter;
				if (mf == null || mf.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds b = mf.sharedMesh.bounds;
				return new Bounds(transform.TransformPoint(b.center), b.size);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		internal Renderer owner;

		public Material() { }
		public Material(Material source) {
			name = source.name.EndsWith(" (Instance)") ? source.name : source.name + " (Instance)";
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}
}
