// Stand-in for the Unity engine: Resources.Load reads a prefab, in Unity's text YAML, from the
// Resources folder beside the program. It builds GameObjects with their names, Transform or
// RectTransform hierarchy and Camera components; other components are skipped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using YamlDotNet.RepresentationModel;
using NQuaternion = System.Numerics.Quaternion;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>
		/// Resources/path.prefab as a GameObject outside the scene, or null when there is no such
		/// file.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
			// Only prefab files are read, so for any T other than GameObject or its bases the
			// result is null, whereas Unity's Resources.Load also loads textures, materials and
			// other assets.
			return File.Exists(file) ? ReadPrefab(file) as T : null;
		}

		private static GameObject ReadPrefab(string file)
		{
			YamlStream yaml = new YamlStream();
			yaml.Load(new StringReader(File.ReadAllText(file)));
			// Each document is one object: its anchor is the fileID and its only key the class.
			var entries = yaml.Documents.Select(document => (YamlMappingNode)document.RootNode).Select(root => (id: root.Anchor.Value, kind: ((YamlScalarNode)root.Children.Keys.First()).Value, body: (YamlMappingNode)root.Children.Values.First())).ToList();

			Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
			foreach (var entry in entries.Where(entry => entry.kind == "GameObject"))
			{
				GameObject go = new GameObject(Text(entry.body, "m_Name"));
				go.SetActive(Text(entry.body, "m_IsActive") != "0");
				StandInPlayer.s_Objects.Remove(go);
				objects[entry.id] = go;
			}

			Dictionary<string, Transform> transforms = new Dictionary<string, Transform>();
			foreach (var entry in entries.Where(entry => entry.kind != "GameObject"))
			{
				GameObject owner = objects[Reference(entry.body, "m_GameObject")];
				if (entry.kind == "Transform" || entry.kind == "RectTransform")
				{
					if (entry.kind == "RectTransform")
					{
						// A RectTransform's anchors and offsets are not read and stay zero; Unity
						// restores them from the prefab.
						owner.UseRectTransform();
					}
					Transform transform = owner.transform;
					transform.localPosition = ReadVector3(entry.body, "m_LocalPosition");
					transform.localScale = ReadVector3(entry.body, "m_LocalScale");
					YamlMappingNode rotation = (YamlMappingNode)entry.body["m_LocalRotation"];
					transform.m_LocalRotation = new NQuaternion(Number(rotation, "x"), Number(rotation, "y"), Number(rotation, "z"), Number(rotation, "w"));
					transforms[entry.id] = transform;
				}
				else if (entry.kind == "Camera")
				{
					Camera camera = owner.AddComponent<Camera>();
					camera.enabled = Text(entry.body, "m_Enabled") != "0";
					camera.clearFlags = (CameraClearFlags)(int)Number(entry.body, "m_ClearFlags");
					camera.cullingMask = (int)Number((YamlMappingNode)entry.body["m_CullingMask"], "m_Bits");
					YamlMappingNode color = (YamlMappingNode)entry.body["m_BackGroundColor"];
					camera.backgroundColor = new Color(Number(color, "r"), Number(color, "g"), Number(color, "b"), Number(color, "a"));
					camera.fieldOfView = Number(entry.body, "field of view");
					camera.nearClipPlane = Number(entry.body, "near clip plane");
					camera.farClipPlane = Number(entry.body, "far clip plane");
					camera.depth = Number(entry.body, "m_Depth");
				}
			}

			foreach (var entry in entries.Where(entry => transforms.ContainsKey(entry.id)))
			{
				string father = Reference(entry.body, "m_Father");
				if (father != "0")
				{
					transforms[entry.id].m_Parent = transforms[father];
					transforms[father].m_Children.Add(transforms[entry.id]);
				}
			}
			return transforms.Values.First(transform => transform.m_Parent == null).gameObject;
		}

		private static string Text(YamlMappingNode node, string key)
		{
			return ((YamlScalarNode)node[key]).Value;
		}

		private static float Number(YamlMappingNode node, string key)
		{
			return float.Parse(Text(node, key), CultureInfo.InvariantCulture);
		}

		private static string Reference(YamlMappingNode node, string key)
		{
			return Text((YamlMappingNode)node[key], "fileID");
		}

		private static Vector3 ReadVector3(YamlMappingNode node, string key)
		{
			YamlMappingNode vector = (YamlMappingNode)node[key];
			return new Vector3(Number(vector, "x"), Number(vector, "y"), Number(vector, "z"));
		}
	}
}
