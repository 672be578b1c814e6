// A plain stand-in of Unity's objects and components: only what the game's scripts and the example call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
		public static GameObject Find(string name) => all.Find(g => g.name == name);
		/// <summary>
		/// A tag that no object carries gives an empty array here, where Unity throws for a tag not
		/// defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => all.FindAll(g => g.tag == tag).ToArray();

		// Every component of the type, in creation order.
		internal static List<T> Every<T>() where T : Component
		{
			var found = new List<T>();
			foreach (var gameObject in all) foreach (var component in gameObject.components) if (component is T t) found.Add(t);
			return found;
		}
	}

	public class Component
	{
		internal GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public string tag => gameObject.tag;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		public static void print(object message) => Debug.Log(message);
	}

	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;

		// Mass 1: a force acts for one physics step, an impulse at once.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
			velocity += mode == ForceMode.Impulse ? force : force * Physics.step;
	}

	// A box around its object's position.
	public class Collider : Component
	{
		public Vector3 size;
		public bool isTrigger;
	}

	public struct ContactPoint
	{
		public Collider otherCollider;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public class Camera : Component
	{
		/// <summary>
		/// With no object tagged MainCamera this stub throws, unlike Unity, which returns null.
		/// </summary>
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")[0].GetComponent<Camera>();

		// A perspective ray with a 60 degree vertical field of view, from the camera through the pixel.
		public Ray ScreenPointToRay(Vector3 pixel)
		{
			float tan = (float)Math.Tan(30 * Mathf.Deg2Rad);
			var local = new Vector3((pixel.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (pixel.y / Screen.height * 2 - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public class AudioSource : Component
	{
		public float volume = 1;
		public void Play() => Debug.Log($"sound {name} at volume {volume}");
	}

	public class Texture
	{
		public string name;
		public override string ToString() => name;
	}

	public class GUISkin
	{
	}
}
