// Stand-in for the Unity engine, with only what FakeShadow and the example call. Nothing is drawn,
// and a Transform only moves points by its position, with no rotation or scale.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public record struct Vector3 (float x, float y, float z = 0)
	{
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public override string ToString () => "(" + x + ", " + y + ", " + z + ")";
	}

	public record struct Vector2 (float x, float y);

	public static class Mathf
	{
		public static float Repeat (float t, float length) => t - (float)Math.Floor (t / length) * length;
	}

	public static class Time
	{
		// The engine sets it each frame; here the caller of Update does
		public static float deltaTime;
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public Component GetComponent (Type type) => gameObject.GetComponent (type);
	}

	public class MonoBehaviour : Component {}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 TransformPoint (Vector3 point) => point + position;
	}

	public class GameObject
	{
		static List<GameObject> all = new List<GameObject> ();
		List<Component> components = new List<Component> ();
		public string name;
		public Transform transform;

		public GameObject ()
		{
			transform = (Transform)AddComponent (typeof(Transform));
			all.Add (this);
		}

		public Component AddComponent (Type type)
		{
			Component component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public Component GetComponent (Type type) => components.Find (c => type.IsInstanceOfType (c));
		public MeshRenderer renderer => (MeshRenderer)GetComponent (typeof(MeshRenderer));
		public static GameObject Find (string name) => all.FindLast (g => g.name == name);
	}

	// As in the engine, new vertices are refused while the triangles point past them
	public class Mesh
	{
		Vector3[] v;
		public int[] triangles;
		public Vector3[] vertices { get => v; set { if(triangles == null || Array.TrueForAll (triangles, t => t < value.Length)) v = value; } }
		public void Clear () { triangles = null; v = null; }
	}
	public class MeshFilter : Component { public Mesh mesh = new Mesh (); }
	public class MeshRenderer : Component { public Material material; }
	public class Material { public string name; }

	public static class Resources
	{
		// Finds <path>.mat in the Resources folder beside the program
		public static object Load (string path) =>
			File.Exists (Path.Combine (AppContext.BaseDirectory, "Resources", path + ".mat")) ? new Material { name = path } : null;
	}
}
