// Stand-in for the Unity engine: only the members that the scripts, the example and the tests call.
// The scene is one static list of GameObjects; the ground is the plane y = 0.
using System;
using System.Collections.Generic;
using Numerics = System.Numerics;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only a null reference gives false here; Unity also gives false for a destroyed object,
		/// which this stub never marks.
		/// </summary>
		public static implicit operator bool(Object exists) => exists is not null;

		/// <summary>
		/// The clone copies the name, tag, position and rotation, but none of the original's
		/// components or children, unlike Unity's Instantiate.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject clone = new GameObject(original.name + "(Clone)");
			clone.tag = original.tag;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		/// <summary>
		/// Only the object itself leaves the scene list and its children stay, whereas Unity
		/// destroys the children with it.
		/// </summary>
		public static void DestroyImmediate(GameObject gameObject) {
			GameObject.scene.Remove(gameObject);
			gameObject.transform.parent = null;
		}
	}

	public class GameObject : Object {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => (T)components.Find(typeof(T).IsInstanceOfType);

		/// <summary>
		/// Unity skips inactive objects and throws for an undefined tag; this searches every object
		/// in the scene list and gives null.
		/// </summary>
		public static GameObject FindWithTag(string tag) => scene.Find(found => found.tag == tag);

		public static GameObject[] FindGameObjectsWithTag(string tag) => scene.FindAll(found => found.tag == tag).ToArray();

		public void SetActiveRecursively(bool state) {
			activeSelf = state;
			for (int i = 0; i < transform.childCount; ++i) {
				transform.GetChild(i).gameObject.SetActiveRecursively(state);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {}

	public class MonoBehaviour : Behaviour {}

	public class Transform : Component {
		readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Quaternion rotationValue = new Quaternion { w = 1 };
		public Vector3 position;

		public Quaternion rotation {
			get => rotationValue;
			set => rotationValue = new Quaternion(Numerics.Quaternion.Normalize(value.numerics));
		}

		public Vector3 forward => rotation * new Vector3(0, 0, 1);

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];
	}

	public struct Vector3 {
		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		public static readonly Vector3 up = new Vector3(0, 1, 0);
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3(Numerics.Vector3 vector) : this(vector.X, vector.Y, vector.Z) {}

		internal Numerics.Vector3 numerics => new Numerics.Vector3(x, y, z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static float Distance(Vector3 a, Vector3 b) => Numerics.Vector3.Distance(a.numerics, b.numerics);
	}

	public struct Quaternion {
		public float x, y, z, w;

		internal Quaternion(Numerics.Quaternion quaternion) {
			x = quaternion.X;
			y = quaternion.Y;
			z = quaternion.Z;
			w = quaternion.W;
		}

		internal Numerics.Quaternion numerics => new Numerics.Quaternion(x, y, z, w);

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			// CreateWorld turns its matrix's -Z row along the forward it is given; Unity's forward is +Z.
			Numerics.Matrix4x4 world = Numerics.Matrix4x4.CreateWorld(Numerics.Vector3.Zero, -forward.numerics, upwards.numerics);
			return new Quaternion(Numerics.Quaternion.CreateFromRotationMatrix(world));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(Numerics.Quaternion.Slerp(a.numerics, b.numerics, t));

		public static Vector3 operator *(Quaternion rotation, Vector3 point) => new Vector3(Numerics.Vector3.Transform(point.numerics, rotation.numerics));
	}

	public static class Mathf {
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public static class Random {
		public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
	}

	public class CharacterController : Component {
		public bool isGrounded { get; private set; }

		public void Move(Vector3 motion) {
			Vector3 moved = transform.position + motion;
			isGrounded = moved.y < 0;
			if (isGrounded) {
				moved.y = 0;
			}
			transform.position = moved;
		}

		/// <summary>
		/// No gravity is applied here, whereas Unity's SimpleMove adds it.
		/// </summary>
		public void SimpleMove(Vector3 speed) {
			transform.position = transform.position + new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
		}
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public AudioClip lastPlayed;

		public void PlayOneShot(AudioClip clip) {
			lastPlayed = clip;
		}
	}

	public class Animation : Behaviour {
		public string lastPlayed;

		public void CrossFade(string animation) {
			lastPlayed = animation;
		}
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {}
	}
}
