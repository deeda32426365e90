// Stand-in for the Unity engine (not Unity's code): camera, audio, assets, prefs, json, debug, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
namespace UnityEngine;

public static class Screen {
	public static int width { get; private set; } = 1920;
	public static int height { get; private set; } = 1080;
	public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
}

public class Camera : Behaviour {
	public float fieldOfView { get; set; } = 60;
	public static Camera main => Live().OfType<Camera>().FirstOrDefault(c => c.en);
	public Vector3 WorldToScreenPoint(Vector3 position) {
		var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
		float z = MathF.Abs(l.z) < 1e-6f ? 1e-6f : l.z, f = Screen.height / 2f / MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		return new(Screen.width / 2f + l.x * f / z, Screen.height / 2f + l.y * f / z, l.z);
	}
}

public class Canvas : Behaviour { public float scaleFactor { get; set; } = 1; }

public class AudioClip : Object {
	public int samples { get; private set; }
	public int frequency { get; private set; }
	public int channels { get; private set; }
	public float length => frequency > 0 ? (float)samples / frequency : 0;
	public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
		new() { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
}

public class AudioSource : Behaviour {
	float v = 1;
	[NonSerialized] float t0 = -1;
	public AudioClip clip { get; set; }
	public bool loop { get; set; }
	public float volume { get => v; set => v = Mathf.Clamp01(value); }
	// Stand-in only, not Unity's: there is no sound device, so one-shot clips are recorded here.
	[NonSerialized] public List<AudioClip> PlayedOneShots = new();
	public bool isPlaying => t0 >= 0 && clip && (loop || Time.ut - t0 < clip.length);
	public void Play() => t0 = clip ? Time.ut : -1;
	public void Stop() => t0 = -1;
	void OnDisable() => Stop();
	public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
	public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip) PlayedOneShots.Add(clip); }
}

public class Animator : Behaviour {
	Dictionary<string, bool> b = new();
	public void SetBool(string name, bool value) => b[name] = value;
	public bool GetBool(string name) => b.TryGetValue(name, out var v) && v;
}

public class Collider : Component { public bool enabled { get => en; set => en = value; } }
public class Sprite : Object { }
public class TextAsset : Object {
	public string text { get; }
	public TextAsset(string text) => this.text = text;
}
public class ScriptableObject : Object {
	public static T CreateInstance<T>() where T : ScriptableObject, new() {
		var o = new T(); Def(o); StandIn.Msg(o, "Awake"); StandIn.Msg(o, "OnEnable"); return o;
	}
}

public static class Resources {
	public static T Load<T>(string path) where T : Object {
		if (typeof(T) != typeof(TextAsset)) return null;
		var d = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
		var n = Path.GetFileName(path);
		var f = Directory.Exists(d) ? Directory.GetFiles(d).Order().FirstOrDefault(x => Path.GetFileNameWithoutExtension(x) == n) : null;
		return f == null ? null : new TextAsset(File.ReadAllText(f)) { name = n } as T;
	}
}

public static class JsonUtility {
	static readonly JsonSerializerOptions o = new() { IncludeFields = true, AllowTrailingCommas = true, ReadCommentHandling = JsonCommentHandling.Skip, Converters = { new JsonStringEnumConverter() } };
	public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, o);
}

public static class Application {
	public static string persistentDataPath { get {
		var b = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		return Path.Combine(b == "" ? Path.GetTempPath() : b, "UnityStandIn");
	} }
}

public static class PlayerPrefs {
	internal static Dictionary<string, int> d;
	static string F => Path.Combine(Application.persistentDataPath, "prefs.json");
	static Dictionary<string, int> D { get {
		if (d == null) try { d = JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(F)); } catch { }
		return d ??= new();
	} }
	public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) ? v : defaultValue;
	public static void SetInt(string key, int value) => D[key] = value;
	public static bool HasKey(string key) => D.ContainsKey(key);
	public static void DeleteAll() => D.Clear();
	public static void Save() { Directory.CreateDirectory(Application.persistentDataPath); File.WriteAllText(F, JsonSerializer.Serialize(D)); }
}

public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);
	public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
	public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
