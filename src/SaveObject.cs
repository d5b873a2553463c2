/*
 * The save is built lazily from one JSON string: Build adds one component per type in sections and
 * fills their saved fields from the object under that type's name. GetSaveString writes the
 * reverse shape, with progressCloud at the root. Save stores the string in PlayerPrefs, and also
 * in the cloud once the user is authenticated. LoadSaveString swaps in a new instance, destroys
 * the old one, saves, and sends the "SaveUpdated" call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's save: one object that carries each save section as a component, written as one
/// string to PlayerPrefs. A section keeps its public fields; a new player starts from their
/// initial values.
/// </summary>
public class SaveObject : MonoBehaviour {

	/// <summary>
	/// Static, not a section field; Build sets it only when the key exists, otherwise it keeps its
	/// current value.
	/// </summary>
	public static long progressCloud;
	static SaveObject inst;

	const string prefsKey = "save";
	/// <summary>
	/// Each type's Name is its root key, so renaming a section type leaves its saved data unread.
	/// </summary>
	static readonly Type[] sections = { typeof(Progress), typeof(Times), typeof(ConfigureStats), typeof(KongStats), typeof(MissionSave) };

	/// <summary>
	/// IncludeFields is needed because sections keep data in fields; the named literals let NaN or
	/// Infinity floats round-trip.
	/// </summary>
	static readonly JsonSerializerOptions options = new JsonSerializerOptions {
		IncludeFields = true,
		NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
		Converters = { new ObscuredIntConverter(), new ObscuredLongConverter() }
	};

	/// <summary>
	/// The live section; the save is loaded from PlayerPrefs on first use.
	/// </summary>
	public static T Get<T>() where T : Component {
		// A missing key yields an empty string, which Build treats as a new player.
		if (inst == null) inst = Build(PlayerPrefs.GetString(prefsKey, ""));
		return inst.GetComponent<T>();
	}

	public static void Save() {
		PlayerPrefs.SetString(prefsKey, GetSaveString());
		PlayerPrefs.Save();
		if (Social.Active.localUser.authenticated) GooglePlayCloudSave.Instance.SaveToCloud(prefsKey);
	}

	public static string GetSaveString() {
		// Forces the load so inst is set before the sections are read.
		Get<Progress>();
		Dictionary<string, object> save = new Dictionary<string, object>();
		save["progressCloud"] = progressCloud;
		foreach (Type t in sections) {
			Dictionary<string, object> fields = new Dictionary<string, object>();
			Component section = inst.GetComponent(t);
			foreach (FieldInfo f in SavedFields(t)) fields[f.Name] = f.GetValue(section);
			save[t.Name] = fields;
		}
		return JsonSerializer.Serialize(save, options);
	}

	/// <summary>
	/// Replaces the live save with the one in the string (e.g. from the cloud) and keeps it.
	/// </summary>
	public static void LoadSaveString(string saveString) {
		SaveObject old = inst;
		// If parsing throws, inst is not replaced and the old save stays live.
		inst = Build(saveString);
		if (old != null) Destroy(old.gameObject);
		Save();
		Master.caller.Call("SaveUpdated");
	}

	static SaveObject Build(string saveString) {
		GameObject g = new GameObject("SaveObject");
		DontDestroyOnLoad(g);
		SaveObject save = g.AddComponent<SaveObject>();
		foreach (Type t in sections) g.AddComponent(t);
		// Every section component exists before any parsing, so a section missing from the string
		// keeps its initial values.
		if (string.IsNullOrEmpty(saveString)) return save;

		using (JsonDocument doc = JsonDocument.Parse(saveString)) {
			JsonElement root = doc.RootElement;
			JsonElement value;
			if (root.TryGetProperty("progressCloud", out value)) progressCloud = value.GetInt64();
			foreach (Type t in sections) {
				JsonElement fields;
				// A missing section or field keeps its initial value, and unknown keys are
				// ignored.
				if (!root.TryGetProperty(t.Name, out fields)) continue;
				Component section = g.GetComponent(t);
				foreach (FieldInfo f in SavedFields(t)) {
					if (fields.TryGetProperty(f.Name, out value))
						f.SetValue(section, value.Deserialize(f.FieldType, options));
				}
			}
		}
		return save;
	}

	static IEnumerable<FieldInfo> SavedFields(Type t) {
		// DeclaredOnly leaves inherited public fields out, and fields marked NonSerialized are
		// skipped.
		foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
			if (!f.IsNotSerialized) yield return f;
		}
	}

	class ObscuredIntConverter : JsonConverter<ObscuredInt> {
		public override ObscuredInt Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
			// Obscured values are stored as plain JSON numbers through the implicit conversions.
			return reader.GetInt32();
		}
		public override void Write(Utf8JsonWriter writer, ObscuredInt value, JsonSerializerOptions options) {
			writer.WriteNumberValue((int)value);
		}
	}

	class ObscuredLongConverter : JsonConverter<ObscuredLong> {
		public override ObscuredLong Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
			return reader.GetInt64();
		}
		public override void Write(Utf8JsonWriter writer, ObscuredLong value, JsonSerializerOptions options) {
			writer.WriteNumberValue((long)value);
		}
	}
}
