// Stand-in for the Unity engine: objects, game objects and components, with only the members
// that the plug-in, its example and its tests call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;

		public string name { get; set; }

		/// <summary>
		/// False for null and for destroyed objects, as in Unity.
		/// </summary>
		public static implicit operator bool(Object obj)
		{
			return obj is not null && !obj.m_Destroyed;
		}

		/// <summary>
		/// Copies the object with its components and children; the copy is named "name(Clone)".
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			GameObject clone = original.Clone();
			clone.name = original.name + "(Clone)";
			return clone;
		}

		/// <summary>
		/// Takes a GameObject and its children out of their parent and of the scene.
		/// </summary>
		public static void Destroy(Object obj)
		{
			obj.m_Destroyed = true;
			if (obj is GameObject go)
			{
				go.transform.m_Parent?.m_Children.Remove(go.transform);
				go.transform.m_Parent = null;
				StandInPlayer.s_Objects.Remove(go);
				foreach (Transform child in go.transform.m_Children.ToArray())
				{
					Destroy(child.gameObject);
				}
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			new Transform().AttachTo(this);
			StandInPlayer.s_Objects.Add(this);
		}

		public Transform transform => (Transform)m_Components[0];

		public bool activeSelf => m_Active;

		public void SetActive(bool value)
		{
			m_Active = value;
		}

		/// <summary>
		/// Runs the new behaviour's Awake at once on an active object; a UI Image brings a
		/// RectTransform in place of the Transform.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			if (component is UI.Image && transform is not RectTransform)
			{
				UseRectTransform();
			}
			component.AttachTo(this);
			if (m_Active && component is MonoBehaviour behaviour)
			{
				behaviour.Send("Awake");
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return m_Components.OfType<T>().FirstOrDefault();
		}

		internal void UseRectTransform()
		{
			Transform old = transform;
			RectTransform rect = new RectTransform { m_Parent = old.m_Parent, m_Children = old.m_Children, m_LocalRotation = old.m_LocalRotation, localPosition = old.localPosition, localScale = old.localScale };
			if (old.m_Parent != null)
			{
				old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rect;
			}
			foreach (Transform child in rect.m_Children)
			{
				child.m_Parent = rect;
			}
			rect.m_GameObject = this;
			m_Components[0] = rect;
		}

		internal GameObject Clone()
		{
			GameObject clone = new GameObject(name) { m_Active = m_Active };
			clone.m_Components.Clear();
			foreach (Component component in m_Components)
			{
				component.CopyTo(clone);
			}
			return clone;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject => m_GameObject;

		public Transform transform => m_GameObject.transform;

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		internal void AttachTo(GameObject owner)
		{
			m_GameObject = owner;
			owner.m_Components.Add(this);
		}

		internal virtual Component CopyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.AttachTo(owner);
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Calls the script's own message method (Awake, Update, OnApplicationQuit) if it has one.
		/// </summary>
		internal void Send(string message)
		{
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)?.Invoke(this, null);
		}
	}

	/// <summary>
	/// The engine's player loop: Frame runs one Update on every live, active behaviour; Quit ends
	/// the program and leaves an empty scene.
	/// </summary>
	public static class StandInPlayer
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();

		public static void Frame()
		{
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour.enabled && behaviour.gameObject.activeSelf && !behaviour.gameObject.m_Destroyed)
				{
					behaviour.Send("Update");
				}
			}
		}

		public static void Quit()
		{
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				behaviour.Send("OnApplicationQuit");
			}
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
			}
			s_Objects.Clear();
		}

		private static MonoBehaviour[] Behaviours()
		{
			return s_Objects.SelectMany(go => go.m_Components.OfType<MonoBehaviour>()).ToArray();
		}
	}
}
