// Stand-in for Unity's engine (not Unity): Event and EventType; the stand-in's single GUI pass a frame is a Repaint.
namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

	public class Event
	{
		static Event cur = new Event();

		public static Event current { get { return cur; } set { cur = value; } }

		public EventType type = EventType.Repaint;
	}
}
