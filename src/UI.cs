using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The UI's registry: pages and elements by object name, shown or not. A page that is not in the
/// scene is loaded once from Resources "UI/name", hidden. A group is the object of that name: its
/// pages are the pages under it.
/// </summary>
public static class UI
{
	public static bool usesControllers;

	static Dictionary<string, Transform> elements = new Dictionary<string, Transform>();
	static HashSet<string> hiddenForever = new HashSet<string>();
	static NumberFormatInfo spaced = new NumberFormatInfo { NumberGroupSeparator = " " };

	static Camera uiCamera;

	/// <summary>
	/// The camera the UI is seen through, the scene's "uiCamera".
	/// </summary>
	public static Camera camera {
		get {
			if (uiCamera == null) uiCamera = GameObject.Find("uiCamera").GetComponent<Camera>();
			return uiCamera;
		}
	}

	/// <summary>
	/// An element is remembered once found; research looks for it in the scene again. Where pages
	/// hold elements of the same name (sc_debrief and sc_debrief2), the one in the shown page is
	/// meant, so one remembered in a hidden page is looked for again.
	/// </summary>
	public static Transform Get(string name, bool research = false)
	{
		Transform found;
		if (research || !elements.TryGetValue(name, out found) || found == null || !InShownPart(found)) {
			found = Find(name);
			elements[name] = found;
		}
		return found;
	}

	public static T Get<T>(string name) where T : Component
	{
		return Get(name).GetComponent<T>();
	}

	public static UIButton GetButton(string name, bool research = false)
	{
		return Get(name, research).GetComponent<UIButton>();
	}

	public static UIPage GetPage(string name, bool research = false)
	{
		PreloadPage(name);
		return Get(name, research).GetComponent<UIPage>();
	}

	public static void PreloadPage(string name)
	{
		if (Get(name) != null) return;
		GameObject page = (GameObject)Object.Instantiate(Resources.Load("UI/" + name));
		page.name = name;
		page.SetActive(false);
		elements[name] = page.transform;
	}

	public static void ShowGroup(string group)
	{
		hiddenForever.Remove(group);
		foreach (UIPage page in PagesOf(group)) page.Show();
	}

	/// <summary>
	/// A group hidden forever keeps its pages hidden until ShowGroup, whatever shows them.
	/// </summary>
	public static void HideGroup(string group, bool forever = false)
	{
		if (forever) hiddenForever.Add(group);
		foreach (UIPage page in PagesOf(group)) page.Hide();
	}

	internal static bool IsHiddenForever(Transform t)
	{
		for (; t != null; t = t.parent)
			if (hiddenForever.Contains(t.name)) return true;
		return false;
	}

	/// <summary>
	/// Shows the tutorial pointer on a button.
	/// </summary>
	public static void PointTo(string buttonName, GameObject pointer)
	{
		Vector3 at = Get(buttonName).position;
		pointer.SetActive(true);
		pointer.transform.position = new Vector3(at.x, at.y, pointer.transform.position.z);
	}

	/// <summary>
	/// 1234567 gives "1 234 567".
	/// </summary>
	public static string spacify(long number)
	{
		return number.ToString("#,0", spaced);
	}

	/// <summary>
	/// Tenths of a second: 35 gives "3.5".
	/// </summary>
	public static string TimifyTenths(int tenths)
	{
		return tenths / 10 + "." + tenths % 10;
	}

	/// <summary>
	/// Seconds as a clock: 3725 gives "01:02:05".
	/// </summary>
	public static string TimifyHours(int seconds)
	{
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	static UIPage[] PagesOf(string group)
	{
		Transform g = Get(group);
		return g == null ? new UIPage[0] : g.GetComponentsInChildren<UIPage>(true);
	}

	static bool InShownPart(Transform t)
	{
		return t.parent == null || t.parent.gameObject.activeInHierarchy;
	}

	static Transform Find(string name)
	{
		Transform first = null;
		foreach (Transform t in Object.FindObjectsOfType<Transform>(true))
			if (t.name == name) {
				if (InShownPart(t)) return t;
				if (first == null) first = t;
			}
		return first;
	}
}
