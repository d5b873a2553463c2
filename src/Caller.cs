using System;
using System.Collections.Generic;

/// <summary>
/// A hub of named events. Call runs every Listen handler of a name; Echo asks every ListenEcho
/// handler of a name and gathers the answers. Handlers are matched by delegate equality, so a
/// fresh delegate of the same method cancels the first.
/// </summary>
public class Caller {

	Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();
	Dictionary<string, List<Delegate>> echoes = new Dictionary<string, List<Delegate>>();

	public void Listen(string name, Action action) {
		Add(listeners, name, action);
	}

	public void Listen<T>(string name, Action<T> action) {
		Add(listeners, name, action);
	}

	public void CancelListen(string name, Action action) {
		Remove(listeners, name, action);
	}

	public void CancelListen<T>(string name, Action<T> action) {
		Remove(listeners, name, action);
	}

	public void Call(string name) {
		foreach (Delegate d in Get(listeners, name)) {
			Action action = d as Action;
			if (action != null) action();
		}
	}

	/// <summary>
	/// Handlers of the argument's type get it; handlers without an argument run too.
	/// </summary>
	public void Call<T>(string name, T arg) {
		foreach (Delegate d in Get(listeners, name)) {
			if (d is Action<T>) ((Action<T>)d)(arg);
			else if (d is Action) ((Action)d)();
		}
	}

	public void ListenEcho(string name, Func<bool> answer) {
		Add(echoes, name, answer);
	}

	public void ListenEcho<T>(string name, Func<T> answer) {
		Add(echoes, name, answer);
	}

	public void CancelListenEcho(string name, Func<bool> answer) {
		Remove(echoes, name, answer);
	}

	public void CancelListenEcho<T>(string name, Func<T> answer) {
		Remove(echoes, name, answer);
	}

	/// <summary>
	/// Every handler is asked; true if any answers true.
	/// </summary>
	public bool Echo(string name) {
		bool any = false;
		foreach (Delegate d in Get(echoes, name)) {
			Func<bool> answer = d as Func<bool>;
			if (answer != null && answer()) any = true;
		}
		return any;
	}

	/// <summary>
	/// Every handler is asked; the answers are the non-null ones.
	/// </summary>
	public T[] Echo<T>(string name) {
		List<T> answers = new List<T>();
		foreach (Delegate d in Get(echoes, name)) {
			Func<T> answer = d as Func<T>;
			if (answer == null) continue;
			T a = answer();
			if (a != null) answers.Add(a);
		}
		return answers.ToArray();
	}

	static void Add(Dictionary<string, List<Delegate>> table, string name, Delegate d) {
		List<Delegate> list;
		if (!table.TryGetValue(name, out list)) table[name] = list = new List<Delegate>();
		list.Add(d);
	}

	static void Remove(Dictionary<string, List<Delegate>> table, string name, Delegate d) {
		List<Delegate> list;
		if (table.TryGetValue(name, out list)) list.Remove(d);
	}

	// A copy, so handlers may listen or cancel while the event runs.
	static Delegate[] Get(Dictionary<string, List<Delegate>> table, string name) {
		List<Delegate> list;
		return table.TryGetValue(name, out list) ? list.ToArray() : new Delegate[0];
	}
}
