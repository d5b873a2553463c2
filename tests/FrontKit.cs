using System.Reflection;
using UnityEngine;

/// <summary>Builds the scenes' and menus' objects as their scenes and prefabs hold them.</summary>
static class FrontKit {
	/// <summary>The object at path under parent, made as needed.</summary>
	public static GameObject Node(Transform parent, string path) {
		foreach (string name in path.Split('/')) {
			Transform child = parent == null ? null : parent.Find(name);
			if (child == null) {
				child = new GameObject(name).transform;
				child.parent = parent;
			}
			parent = child;
		}
		return parent.gameObject;
	}

	public static T Add<T>(Transform parent, string path) where T : Component {
		return Node(parent, path).AddComponent<T>();
	}

	/// <summary>A text part at path under item, awake before the item (asleep until the test wakes
	/// it). Unity leaves the order of Awake between objects open; ShopItem's Awake refreshes its
	/// parts, so in the game's scenes the parts had woken first.</summary>
	public static T Part<T>(Transform item, string path) where T : Component {
		string[] names = path.Split('/');
		GameObject top = new GameObject(names[0]);
		GameObject g = names.Length == 1 ? top : Node(top.transform, path.Substring(names[0].Length + 1));
		g.AddComponent<tk2dTextMesh>();
		T part = g.AddComponent<T>();
		top.transform.parent = item;
		return part;
	}

	/// <summary>An object as a scene holds it: the inspector's values are set before it wakes.</summary>
	public static GameObject Place<T>(string name, System.Action<T> inspector) where T : Component {
		GameObject g = Root(name, false);
		inspector(g.AddComponent<T>());
		g.SetActive(true);
		return g;
	}

	public static GameObject Root(string name, bool active = true) {
		GameObject g = new GameObject(name);
		g.SetActive(active);
		return g;
	}

	/// <summary>Sets a serialized (possibly private) field, as the inspector does.</summary>
	public static void Set(object target, string field, object value) {
		for (System.Type t = target.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new System.ArgumentException(field);
	}

	public static string Text(Transform parent, string path) {
		return parent.Find(path).GetComponent<tk2dTextMesh>().text;
	}

	/// <summary>The example's prefabs and the front end, with the HUD key icon its keys fly to;
	/// gives the player's progress.</summary>
	public static Progress Front() {
		Host.LoadAssets();
		Root("FPI").AddComponent<FPI>();
		Add<tk2dTextMesh>(Node(null, "hud").transform, "keySymb/count");
		return SaveObject.Get<Progress>();
	}
}
