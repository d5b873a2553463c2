using UnityEngine;

/// <summary>Builds the objects a scene holds that the asset table leaves out.</summary>
static class FrontKit {
	/// <summary>An object as a scene holds it: the inspector's values are set before it wakes.</summary>
	public static GameObject Place<T>(string name, System.Action<T> inspector) where T : Component {
		GameObject g = new GameObject(name);
		g.SetActive(false);
		inspector(g.AddComponent<T>());
		g.SetActive(true);
		return g;
	}
}
