// Stand-in for the Unity engine: value types, attributes, the screen, the log and the math helpers
// that the plug-in calls.
using System;
using NVector3 = System.Numerics.Vector3;

namespace UnityEngine
{
	public record struct Vector2(float x, float y)
	{
		public static Vector2 zero => new Vector2(0f, 0f);

		public static Vector2 one => new Vector2(1f, 1f);
	}

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 zero => new Vector3(0f, 0f, 0f);

		public static Vector3 one => new Vector3(1f, 1f, 1f);

		internal NVector3 ToNumerics()
		{
			return new NVector3(x, y, z);
		}

		internal static Vector3 From(NVector3 vector)
		{
			return new Vector3(vector.X, vector.Y, vector.Z);
		}
	}

	public record struct Color(float r, float g, float b, float a);

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;

		public static int height { get; private set; } = 1080;

		/// <summary>
		/// Width and height change at once and fullscreen is ignored; Unity applies a resolution
		/// change only when the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Debug
	{
		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
	}
}
