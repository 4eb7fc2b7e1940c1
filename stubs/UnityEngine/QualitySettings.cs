// Stand-in for Unity's engine (not Unity): QualitySettings (the level is kept between runs, in PlayerPrefs; nothing renders) and Gizmos (editor-only draws: nothing in a player).
namespace UnityEngine
{
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public static class QualitySettings
	{
		public static QualityLevel currentLevel {
			get { return (QualityLevel)PlayerPrefs.GetInt("UnityGraphicsQuality", (int)QualityLevel.Good); }
			set { PlayerPrefs.SetInt("UnityGraphicsQuality", (int)value); }
		}
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
