/*
 * Keeps spare copies of prefabs on stacks so instantiate can reuse them instead of creating new
 * ones. Take pops a copy, or else makes one and gives it a Pooled component, then records the
 * stack on that copy. Pool later pushes the copy back onto that same stack.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A light pool: copies of a prefab kept on a stack, handed out again by instantiate. Pool sends
/// OnPool, deactivates the object and pushes it back on its stack.
/// </summary>
public class Pooled : MonoBehaviour {
	static Dictionary<string, Stack<GameObject>> stacks = new Dictionary<string, Stack<GameObject>> ();
	/// <summary>
	/// Keyed by the prefab object rather than by its path, so copies of one prefab made by path and
	/// copies made by reference fill two separate stacks.
	/// </summary>
	static Dictionary<GameObject, Stack<GameObject>> prefabStacks = new Dictionary<GameObject, Stack<GameObject>> ();
	Stack<GameObject> myStack;
	bool inStack;

	public static Stack<GameObject> GetStack (string path) {
		Stack<GameObject> stack;
		if (!stacks.TryGetValue (path, out stack))
			stacks [path] = stack = new Stack<GameObject> ();
		return stack;
	}

	public static GameObject instantiate (string path) {
		GameObject prefab = (GameObject)Resources.Load (path);
		return Take (prefab, GetStack (path), prefab.transform.position);
	}

	/// <summary>
	/// Uses the caller's stack as given, so this stack is not registered under the path in stacks.
	/// </summary>
	public static GameObject instantiate (string path, Vector3 position, Stack<GameObject> stack) {
		return Take ((GameObject)Resources.Load (path), stack, position);
	}

	public static GameObject instantiate (GameObject prefab) {
		Stack<GameObject> stack;
		if (!prefabStacks.TryGetValue (prefab, out stack))
			prefabStacks [prefab] = stack = new Stack<GameObject> ();
		return Take (prefab, stack, prefab.transform.position);
	}

	static GameObject Take (GameObject prefab, Stack<GameObject> stack, Vector3 position) {
		GameObject go = null;
		// A popped copy that a scene load destroyed compares equal to null in Unity, so it is
		// dropped and the next one is tried.
		while (go == null && stack.Count > 0)
			go = stack.Pop ();
		if (go == null) {
			go = (GameObject)Instantiate (prefab);
			if (go.GetComponent<Pooled> () == null)
				go.AddComponent<Pooled> ();
		}
		Pooled p = go.GetComponent<Pooled> ();
		p.myStack = stack;
		p.inStack = false;
		go.transform.position = position;
		go.SetActive (true);
		return go;
	}

	public void Pool () {
		// A second Pool call returns here, so an object is never pushed twice and handed out to
		// two callers.
		if (inStack)
			return;
		SendMessage ("OnPool", null, SendMessageOptions.DontRequireReceiver);
		gameObject.SetActive (false);
		// An object that never went through Take has no stack, so it is only deactivated.
		if (myStack != null) {
			inStack = true;
			myStack.Push (gameObject);
		}
	}
}
