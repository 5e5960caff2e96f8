// Stand-in for the Unity engine, not the engine: immediate-mode GUI and gizmos. What they draw in a
// frame is kept in Engine.drawn for the host to print; nothing is rendered.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public static GUIStyle none = new();
		public Font font;
		public int fontSize;
		public GUIStyleState normal = new();
	}

	public static class GUI
	{
		public static int depth;
		public static Color color = Color.white;

		static void Draw(string what, Rect position) => Engine.drawn.Add($"{what} {position} alpha {color.a:0.##} depth {depth}");

		/// <summary>
		/// A button counts as clicked on the frame Fire1 goes down inside it; Unity's GUI.Button
		/// returns true only when the mouse is released over it.
		/// </summary>
		static bool Clicked(Rect r)
		{
			var p = Input.touchCount > 0 ? Input.touches[0].position : new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			float y = Screen.height - p.y;
			return Input.GetButtonDown("Fire1") && p.x >= r.x && p.x < r.x + r.width && y >= r.y && y < r.y + r.height;
		}

		public static void DrawTexture(Rect position, Texture image) => Draw(image.name, position);
		public static void Box(Rect position, string text) => Draw($"box \"{text}\"", position);
		public static void Label(Rect position, string text, GUIStyle style) => Draw($"\"{text}\" {style.font?.name}", position);

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			DrawTexture(position, image);
			return Clicked(position);
		}

		public static bool Button(Rect position, string text)
		{
			Draw($"button \"{text}\"", position);
			return Clicked(position);
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) => Engine.drawn.Add($"cube {center} size {size} color {color}");
	}
}
