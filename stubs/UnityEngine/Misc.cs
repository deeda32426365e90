// Stand-in for the Unity engine (not Unity's code): camera, audio, assets, prefs, json, debug, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
namespace UnityEngine;

public static class Screen {
	/// <summary>
	/// Fixed at 1920 by 1080 in this stub, unlike Unity, which reports the size of the actual
	/// screen or window.
	/// </summary>
	public static int width { get; } = 1920;
	public static int height { get; } = 1080;
}

public class Camera : Behaviour {
	public float fieldOfView { get; set; } = 60;
	/// <summary>
	/// Takes the first enabled camera on an active object in this stub, unlike Unity, which returns
	/// the first enabled camera tagged MainCamera.
	/// </summary>
	public static Camera main => LiveComponents().OfType<Camera>().FirstOrDefault(camera => camera.m_Enabled);
	public Vector3 WorldToScreenPoint(Vector3 position) {
		var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
		float depth = MathF.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
		float focalLength = Screen.height / 2f / MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		return new(Screen.width / 2f + local.x * focalLength / depth, Screen.height / 2f + local.y * focalLength / depth, local.z);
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
	float m_Volume = 1;
	[NonSerialized] float m_StartTime = -1;
	public AudioClip clip { get; set; }
	public bool loop { get; set; }
	public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
	// Stand-in only, not Unity's: there is no sound device, so one-shot clips are recorded here.
	[NonSerialized] public List<AudioClip> PlayedOneShots = new();
	public bool isPlaying => m_StartTime >= 0 && clip && (loop || Time.s_UnscaledTime - m_StartTime < clip.length);
	public void Play() => m_StartTime = clip ? Time.s_UnscaledTime : -1;
	public void Stop() => m_StartTime = -1;
	void OnDisable() => Stop();
	public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
	/// <summary>
	/// volumeScale is ignored here, unlike Unity, where it scales the clip's volume.
	/// </summary>
	public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip) PlayedOneShots.Add(clip); }
}

public class Animator : Behaviour {
	Dictionary<string, bool> m_Bools = new();
	public void SetBool(string name, bool value) => m_Bools[name] = value;
	public bool GetBool(string name) => m_Bools.TryGetValue(name, out var value) && value;
}

public class Collider : Component { public bool enabled { get => m_Enabled; set => m_Enabled = value; } }
public class Sprite : Object { }
public class TextAsset : Object {
	public string text { get; }
	public TextAsset(string text) => this.text = text;
}
public class ScriptableObject : Object {
	public static T CreateInstance<T>() where T : ScriptableObject, new() {
		var instance = new T();
		ApplySerializerDefaults(instance);
		StandIn.SendMessage(instance, "Awake");
		StandIn.SendMessage(instance, "OnEnable");
		return instance;
	}
}

public static class Resources {
	public static T Load<T>(string path) where T : Object {
		// Only text assets load in this stub and any other type gives null, unlike Unity, which
		// loads any asset type from a Resources folder.
		if (typeof(T) != typeof(TextAsset)) return null;
		var directory = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
		var fileName = Path.GetFileName(path);
		var file = Directory.Exists(directory) ? Directory.GetFiles(directory).Order().FirstOrDefault(candidate => Path.GetFileNameWithoutExtension(candidate) == fileName) : null;
		return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = fileName } as T;
	}
}

public static class JsonUtility {
	static readonly JsonSerializerOptions s_Options = new() { IncludeFields = true, AllowTrailingCommas = true, ReadCommentHandling = JsonCommentHandling.Skip, Converters = { new JsonStringEnumConverter() } };
	public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, s_Options);
}

public static class Application {
	public static string persistentDataPath { get {
		var localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		return Path.Combine(localData == "" ? Path.GetTempPath() : localData, "UnityStandIn");
	} }
}

public static class PlayerPrefs {
	internal static Dictionary<string, int> s_Values;
	static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");
	// Loaded from the file on first use; a missing or unreadable file gives empty prefs.
	static Dictionary<string, int> Values { get {
		if (s_Values == null) try { s_Values = JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)); } catch { }
		return s_Values ??= new();
	} }
	public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var value) ? value : defaultValue;
	public static void SetInt(string key, int value) => Values[key] = value;
	public static void DeleteAll() => Values.Clear();
	public static void Save() {
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
	}
}

public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);
	public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { }
[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
