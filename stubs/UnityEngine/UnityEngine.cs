// A plain stand-in for the Unity engine, which is not rebuilt: what src/ calls, the frame step
// and the messages. It draws nothing and simulates no physics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public static class Engine {
	public static List<GameObject> scene = new();
	static HashSet<GameObject> started = new();

	public static void Frame() {
		foreach (var g in scene.ToArray().Where(g => g.activeInHierarchy)) {
			if (started.Add(g))
				g.SendMessage("Start", null);
			g.SendMessage("Update", null);
		}
	}

	// A prefab is no live object; Instantiate runs its recipe.
	public static GameObject Prefab(Func<GameObject> recipe) {
		var prefab = recipe();
		Object.DestroyObject(prefab);
		prefab.recipe = recipe;
		return prefab;
	}
}

public class Object {
	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
		// Runs the recipe anew rather than copying, so changes made to the prefab object do not
		// carry over, unlike Unity's Instantiate, which clones its current state.
		var copy = original.recipe();
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		// Children are put at the same point as the root, unlike Unity, which keeps their offsets.
		copy.transform.children.ForEach(t => t.position = position);
		return copy;
	}

	/// <summary>
	/// Destroys at once, unlike Unity, which waits until the end of the frame.
	/// </summary>
	public static void DestroyObject(GameObject obj) {
		obj.SetActive(false);
		obj.transform.parent?.children.Remove(obj.transform);
		Engine.scene.Remove(obj);
		obj.transform.children.ToList().ForEach(t => DestroyObject(t.gameObject));
	}
}

public class GameObject : Object {
	public string name;
	public int layer;
	public Transform transform;
	List<Component> components = new();
	public Func<GameObject> recipe;
	bool active = true;

	public GameObject(string name, GameObject parent = null) {
		this.name = name;
		transform = new Transform { gameObject = this, parent = parent?.transform };
		parent?.transform.children.Add(transform);
		Engine.scene.Add(this);
	}

	public GameObject gameObject => this;
	public bool activeInHierarchy => active && (transform.parent?.gameObject.activeInHierarchy ?? true);
	public void SetActive(bool value) => active = value;
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public static GameObject Find(string name) => Engine.scene.Find(g => g.name == name && g.activeInHierarchy);

	public T AddComponent<T>() where T : Component, new() {
		var c = new T { gameObject = this };
		components.Add(c);
		return c;
	}

	public void SendMessage(string methodName, object value) {
		foreach (var c in components.ToArray()) {
			var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// A message that no component handles is dropped silently here, unlike Unity, which
			// logs an error by default.
			m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component { }

public class Transform : Component {
	public Transform parent;
	public List<Transform> children = new();
	public Vector3 localScale = new(1, 1, 1);
	Quaternion turn = Quaternion.identity;
	public int childCount => children.Count;
	/// <summary>
	/// Position is kept per object, so moving a parent leaves its children where they were, unlike
	/// Unity.
	/// </summary>
	public Vector3 position;
	public Vector3 TransformDirection(Vector3 d) => N.Vector3.Transform(d, turn);

	public Quaternion rotation {
		get => turn;
		set => turn = N.Quaternion.Normalize(value);
	}
}

public record struct Vector2(float x, float y);

public record struct Vector3(float x, float y, float z) {
	public static Vector3 back => new(0, 0, -1);
	public static Vector3 operator +(Vector3 a, Vector3 b) => N.Vector3.Add(a, b);
	public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
	public static Vector3 operator *(Vector3 a, float f) => N.Vector3.Multiply(a, f);
	public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
	public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
	public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);
	public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
}

public record struct Quaternion(float x, float y, float z, float w) {
	public static Quaternion identity => new(0, 0, 0, 1);
	public static implicit operator Quaternion(N.Quaternion q) => new(q.X, q.Y, q.Z, q.W);
	public static implicit operator N.Quaternion(Quaternion q) => new(q.x, q.y, q.z, q.w);

	// Its z axis along forward, its y axis toward up.
	public static Quaternion LookRotation(Vector3 forward, Vector3 up) => N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(new(), forward * -1, up));
}

public enum ForceMode2D { Force, Impulse }

// Adds up what it is given.
public class Rigidbody2D : Component {
	public float drag, gravityScale, angularVelocity, torque;
	public Vector3 force, impulse;
	public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) => (mode == ForceMode2D.Impulse ? ref impulse : ref force) += f;
	public void AddRelativeForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) => AddForce(transform.TransformDirection(f), mode);
	public void AddTorque(float t) => torque += t;
}

public class DistanceJoint2D : Component {
	public float breakForce;
}

public record Collision2D(GameObject gameObject);
public record struct Touch(Vector2 position, TouchPhase phase);
public enum TouchPhase { Began, Moved, Ended }
public enum KeyCode { Menu, Escape, Home }

public static class Input {
	public static List<Touch> touches = new();
	public static HashSet<KeyCode> keys = new();
	public static int touchCount => touches.Count;
	public static Touch GetTouch(int i) => touches[i];
	public static bool GetKey(KeyCode key) => keys.Contains(key);
}

public static class Screen {
	public static int width = 480, height = 800;
}

// Orthographic: 5 units from the middle of the screen to its top.
public class Camera : Component {
	public static Camera main;
	public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, 0) * (10f / Screen.height) + new Vector3(0, 0, p.z);
}

public static class LayerMask {
	public static int NameToLayer(string name) => Array.IndexOf(new[] { "Default", "serpents", "glands" }, name);
}

public static class Random {
	public static float value => System.Random.Shared.NextSingle();
	public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
	public static float Range(float min, float max) => min + value * (max - min);
}

public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);
}

public static class Application {
	public static bool quit;
	/// <summary>
	/// Only sets a flag, unlike Unity, which closes the player.
	/// </summary>
	public static void Quit() => quit = true;
}
