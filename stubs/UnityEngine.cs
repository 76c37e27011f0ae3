// Stand-in for the Unity engine: the members the scripts call, and a frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public record struct Vector3(float x, float y, float z = 0);

public record struct Vector2(float x, float y)
{
	public static Vector2 operator *(Vector2 v, float f) => new(v.x * f, v.y * f);
	public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
	public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
}

public struct Quaternion { public static Quaternion identity; }

public enum Color { black, gray }

public enum KeyCode { Escape }

public static class Mathf { public static int FloorToInt(float f) => (int)Math.Floor(f); }

public static class Random { public static int Range(int min, int max) => System.Random.Shared.Next(min, max); }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

/// <summary>
/// Fixed at 1000 x 1000 pixels; Unity reports the real screen size.
/// </summary>
public static class Screen { public const int width = 1000, height = 1000; }

// Orthographic, size 5, at the origin: 100 pixels a unit.
public class Camera
{
	public static Camera main = new();
	public Vector3 ScreenToWorldPoint(Vector3 p) => new((p.x - Screen.width / 2) / 100, (p.y - Screen.height / 2) / 100, p.z);
	public Vector3 WorldToScreenPoint(Vector3 p) => new(p.x * 100 + Screen.width / 2, p.y * 100 + Screen.height / 2, p.z);
}

// The host sets these for one frame.
public static class Input
{
	public static KeyCode? keyUp;
	public static bool mouseDown;
	public static Vector3 mousePosition;
	public static bool GetKeyUp(KeyCode key) => keyUp == key;
	public static bool GetMouseButtonDown(int button) => mouseDown && button == 0;
}

public class Object
{
	public string name;
	/// <summary>
	/// Position and rotation are ignored and the copy has no parent; Unity places the clone at
	/// position.
	/// </summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => ((GameObject)original).Copy(null);
	public static void DontDestroyOnLoad(Object target) => Engine.kept.Add((GameObject)target);
}

public class GameObject : Object
{
	public Transform transform;
	public bool activeSelf = true;
	public List<Component> components = new();

	public GameObject(string name)
	{
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.objects.Add(this);
	}

	public void SetActive(bool value) => activeSelf = value;
	/// <summary>
	/// Checks only the object's own flag; Unity also skips objects under an inactive parent.
	/// </summary>
	public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeSelf);
	public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	/// <summary>
	/// Searches the object and its direct children only; Unity descends through all levels.
	/// </summary>
	public T GetComponentInChildren<T>() => components.Concat(transform.children.SelectMany(c => c.gameObject.components)).OfType<T>().FirstOrDefault();

	Component Add(Component component)
	{
		component.gameObject = this;
		components.Add(component);
		return component;
	}

	public GameObject Copy(Transform parent)
	{
		GameObject copy = new(name) { activeSelf = activeSelf };
		copy.transform.SetParent(parent);
		foreach (Component c in components.Skip(1))
			copy.Add(c.Clone());
		foreach (Transform child in transform.children)
			child.gameObject.Copy(copy.transform);
		return copy;
	}
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public Component Clone() => (Component)MemberwiseClone();
}

public class Transform : Component
{
	public Vector3 position, localScale = new(1, 1, 1);
	public Transform parent;
	public List<Transform> children = new();
	public Transform GetChild(int index) => children[index];

	public void SetParent(Transform newParent)
	{
		parent?.children.Remove(this);
		(parent = newParent)?.children.Add(this);
	}
}

public class MonoBehaviour : Component
{
	public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class WaitForSeconds(float seconds) { public float seconds = seconds; }

public class WaitForEndOfFrame {}

public class TextAsset : Object { public string text; }

public class AudioClip : Object {}

public class AudioSource : Component
{
	public AudioClip clip;
	public bool loop;
	/// <summary>
	/// Playback only writes a console line; no sound is played.
	/// </summary>
	public void Play() => Debug.Log("play " + clip.name + (loop ? " (loop)" : ""));
	public void Stop() => Debug.Log("stop " + clip.name);
	public void PlayOneShot(AudioClip oneShot) => Debug.Log("play " + oneShot.name);
}

public static class Resources
{
	public static Object Load(string path)
	{
		if (Engine.prefabs.TryGetValue(path, out Object prefab))
			return prefab;
		string file = Directory.GetFiles(AppContext.BaseDirectory + "Resources", path + ".*").FirstOrDefault();
		return file == null ? null : file.EndsWith(".wav") ? new AudioClip { name = Path.GetFileName(path) } : new TextAsset { text = File.ReadAllText(file) };
	}

	public static T Load<T>(string path) where T : Object => Load(path) as T;
}

public static class PlayerPrefs
{
	/// <summary>
	/// Kept in memory for the process only; Unity saves prefs to disk.
	/// </summary>
	static Dictionary<string, object> values = new();
	public static string GetString(string key, string defaultValue = "") => (string)values.GetValueOrDefault(key, defaultValue);
	public static float GetFloat(string key, float defaultValue = 0) => (float)values.GetValueOrDefault(key, defaultValue);
	public static int GetInt(string key, int defaultValue = 0) => (int)values.GetValueOrDefault(key, defaultValue);
	public static void SetString(string key, string value) => values[key] = value;
	public static void SetFloat(string key, float value) => values[key] = value;
	public static void SetInt(string key, int value) => values[key] = value;
	public static void DeleteAll() => values.Clear();
}

public static class Application
{
	public static void OpenURL(string url) => Debug.Log("open " + url);
	/// <summary>
	/// Only sets Engine.quit; Unity closes the player.
	/// </summary>
	public static void Quit() => Engine.quit = true;
}

// The host's side: scenes, objects and the frame loop.
public static class Engine
{
	public static List<GameObject> objects = new(), kept = new();
	public static Dictionary<string, Action> scenes = new();
	public static Dictionary<string, Object> prefabs = new();
	static List<(MonoBehaviour owner, IEnumerator steps, int wake)> routines = new();
	static HashSet<MonoBehaviour> started = new();
	public static string sceneName, pendingScene;
	public static bool quit;
	static int frame;

	public static void Resume(MonoBehaviour owner, IEnumerator steps)
	{
		// Runs to the first yield at once, as Unity does; a WaitForSeconds wakes after ceil(s *
		// 60) frames and anything else one frame later, WaitForEndOfFrame included, where Unity
		// resumes at that frame's end.
		if (steps.MoveNext())
			routines.Add((owner, steps, frame + (steps.Current is WaitForSeconds w ? (int)Math.Ceiling(w.seconds * 60) : 1)));
	}

	static void Call(IEnumerable<GameObject> from, params string[] methods)
	{
		foreach (MonoBehaviour behaviour in from.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
			foreach (string method in methods)
				if (method != "Start" || started.Add(behaviour))
					behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
	}

	// A frame of 1/60 s.
	public static void Frame()
	{
		frame++;
		Call(objects, "Start", "Update");
		foreach (var routine in routines.Where(r => r.wake <= frame).ToList())
		{
			routines.Remove(routine);
			Resume(routine.owner, routine.steps);
		}
		if (pendingScene != null)
		{
			List<GameObject> old = objects.Except(kept).ToList();
			Call(old, "OnDisable");
			objects.RemoveAll(old.Contains);
			routines.RemoveAll(r => old.Contains(r.owner.gameObject));
			scenes[sceneName = pendingScene]();
			pendingScene = null;
		}
		Input.keyUp = null;
		Input.mouseDown = false;
	}
}
