// Stand-in for the Unity engine, not the engine: the value types the scripts use.
namespace UnityEngine
{
	public struct Vector2(float x, float y)
	{
		public float x = x, y = y;
	}

	public struct Vector3(float x, float y, float z)
	{
		public float x = x, y = y, z = z;

		public static Vector3 left => new Vector3(-1, 0, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		/// <summary>
		/// A zero vector comes back unchanged; Unity's normalized returns zero for any magnitude
		/// below 1e-5.
		/// </summary>
		public Vector3 normalized => magnitude > 0 ? this / magnitude : this;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Rect(float x, float y, float width, float height)
	{
		public float x = x, y = y, width = width, height = height;

		public override string ToString() => $"({x:0.##}, {y:0.##}, {width:0.##}, {height:0.##})";
	}

	public struct Color(float r, float g, float b, float a)
	{
		public float r = r, g = g, b = b, a = a;

		public static Color white => new Color(1, 1, 1, 1);
		public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
		public override string ToString() => $"({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
	}

	public static class Mathf
	{
		public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
	}
}
