// Stand-in for the Unity engine: the camera, textures, shaders and materials. Nothing is drawn:
// each keeps the values that the scripts set on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4,
	}

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

		public int cullingMask { get; set; } = -1;

		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

		public float fieldOfView { get; set; } = 60f;

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000f;

		public float depth { get; set; }

		/// <summary>
		/// Null draws to the screen.
		/// </summary>
		public RenderTexture targetTexture { get; set; }
	}

	public class Texture : Object
	{
	}

	public class RenderTexture : Texture
	{
		private bool m_Created = true;

		/// <summary>
		/// Depth is ignored and IsCreated is true at once; in Unity it stays false until Create is
		/// called or the texture is first used.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; }

		public int height { get; }

		public void Release()
		{
			m_Created = false;
		}

		public bool IsCreated()
		{
			return m_Created;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// A shader that a Resources/*.shader file declares as Shader "name", else null.
		/// </summary>
		public static Shader Find(string name)
		{
			// Scans .shader files under the output Resources folder; Unity finds shaders that are
			// included in the build.
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			Regex declaration = new Regex("^\\s*Shader\\s+\"" + Regex.Escape(name) + "\"", RegexOptions.Multiline);
			bool found = Directory.Exists(folder) && Directory.EnumerateFiles(folder, "*.shader", SearchOption.AllDirectories).Any(file => declaration.IsMatch(File.ReadAllText(file)));
			return found ? new Shader { name = name } : null;
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Material(Shader shader)
		{
			this.shader = shader ?? throw new ArgumentNullException(nameof(shader));
		}

		public Shader shader { get; set; }

		public void SetInt(string name, int value)
		{
			m_Ints[name] = value;
		}

		public int GetInt(string name)
		{
			return m_Ints.GetValueOrDefault(name);
		}

		public void SetTexture(string name, Texture value)
		{
			m_Textures[name] = value;
		}

		public Texture GetTexture(string name)
		{
			return m_Textures.GetValueOrDefault(name);
		}
	}
}
