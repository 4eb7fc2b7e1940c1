// Stand-in for Unity's engine (not Unity): GUIElement, GUIText and GUITexture; screen overlays kept as data.
namespace UnityEngine
{
	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = "";
		Material mat;

		public Material material {
			get { if (mat == null) mat = new Material(); return mat; }
			set { mat = value; }
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
}
