// Stand-in for the Unity engine's immediate-mode GUI and cameras (UnityEngine). GUI calls draw nothing:
// each is recorded for the frame with its rect on the screen, for the host to show.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperCenter, MiddleCenter }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
		public TextAnchor alignment;
	}

	public class GUISkin : Object
	{
		public GUIStyle window = new GUIStyle();
	}

	public class GUICall
	{
		public string kind, text;
		public Rect rect;
		public override string ToString() { return kind + " \"" + text + "\" " + rect; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static List<GUICall> record = new List<GUICall>();
		public static GUISkin skin;
		public static Matrix4x4 matrix;
		static Vector2 offset;

		static Rect Place(string kind, Rect r, string text)
		{
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x + offset.x, r.y + offset.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(r.xMax + offset.x, r.yMax + offset.y, 0));
			Rect screen = new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
			record.Add(new GUICall { kind = kind, text = text, rect = screen });
			return screen;
		}

		public static void Label(Rect position, string text) { Place("Label", position, text); }
		/// <summary>
		/// The style is ignored here; Unity lays out and draws the label with it.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Place("Label", position, text); }
		public static void DrawTexture(Rect position, Texture image) { Place("Texture", position, image.name); }
		public static bool Button(Rect position, string text) { return Button(position, text, null); }

		// True in the frame in which mouse button 0 is released inside the button on the screen.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect r = Place("Button", position, text);
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && r.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, text, null); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image, GUIStyle style) { return Window(id, clientRect, func, image.name, style); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			Place("Window", clientRect, text);
			Vector2 outer = offset;
			offset = new Vector2(offset.x + clientRect.x, offset.y + clientRect.y);
			func(id);
			offset = outer;
			return clientRect;
		}

		/// <summary>
		/// Both are empty here, so window order never changes, unlike Unity.
		/// </summary>
		public static void BringWindowToFront(int id) { }
		public static void BringWindowToBack(int id) { }
	}

	public class Camera : Behaviour
	{
		Rect normalized = new Rect(0, 0, 1, 1);
		public float depth;
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		// Normalized, clamped to the screen.
		public Rect rect
		{
			get { return normalized; }
			set
			{
				float x = Mathf.Clamp01(value.x), y = Mathf.Clamp01(value.y);
				normalized = new Rect(x, y, Mathf.Clamp(value.width, 0, 1 - x), Mathf.Clamp(value.height, 0, 1 - y));
			}
		}

		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		float unitsPerPixel { get { return 2 * orthographicSize / pixelHeight; } }

		/// <summary>
		/// This stub always projects orthographically, whatever the camera is for, whereas a Unity
		/// camera is perspective unless orthographic is set, and its rays then spread from the
		/// camera position.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			Rect r = pixelRect;
			Vector3 origin = transform.position
				+ transform.TransformDirection(Vector3.right) * ((p.x - r.x - r.width / 2) * unitsPerPixel)
				+ transform.TransformDirection(Vector3.up) * ((p.y - r.y - r.height / 2) * unitsPerPixel);
			return new Ray(origin, transform.TransformDirection(Vector3.forward));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect;
			Vector3 v = p - transform.position;
			return new Vector3(r.x + r.width / 2 + Vector3.Dot(v, transform.TransformDirection(Vector3.right)) / unitsPerPixel,
				r.y + r.height / 2 + Vector3.Dot(v, transform.TransformDirection(Vector3.up)) / unitsPerPixel,
				Vector3.Dot(v, transform.TransformDirection(Vector3.forward)));
		}
	}
}
