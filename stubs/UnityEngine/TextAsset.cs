// Stand-in for Unity's engine (not Unity): TextAsset, text the host hands to the scene.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		string content;

		public TextAsset(string text) { content = text; }

		public string text { get { return content; } }
	}
}
