/*
 * Draws door dots as Vectrosity point lines, one line per grid section, taken from a static stack
 * shared by all instances. Awake moves the Vectrosity canvas to world space under this object and
 * pre-fills 60 lines. StartDoor sizes the grid and must precede StartSection, which pops a line or
 * makes one when the stack is empty. makeDot and removeDot edit a section's points, and refresh
 * redraws that section. RemoveSection empties a line and pushes it back, while RemoveAllSections
 * does this for every slot and then sets CakePartManager.currentManager to null.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;
using System.Collections.Generic;
public class DoorGraphics : MonoBehaviour {
	public Texture fullGraph;
	/// <summary>
	/// Indexed [x, y] like the allParts grid; a null slot has no section started.
	/// </summary>
	VectorLine[,] sections;
	public Material doorMaterial;
	List<Color32>[,] myColors;

	void Awake() {

		VectorLine.canvas.renderMode = RenderMode.WorldSpace;
		VectorLine.canvas.gameObject.layer = 13;
		VectorLine.canvas.sortingOrder = 0;

		SetParent(transform);

		for (int i = 0; i < 60; i++) {
			VectorLine line = new VectorLine("Dots", new List<Vector2>(), fullGraph, 71, LineType.Points);
			line.Draw ();
			pool.Push(line);
		}
	}

	public void SetParent(Transform parent) {
        VectorLine.canvas.transform.SetParent(parent, worldPositionStays: true);
        VectorLine.canvas.transform.localPosition = Vector2.zero;
	}

	/// <summary>
	/// Static, so lines outlive one door and are reused by the next; OnDestroy replaces it with an
	/// empty stack.
	/// </summary>
	static Stack<VectorLine> pool = new Stack<VectorLine>();

	void Update() {
		if(doorMaterial != null)
			doorMaterial.SetFloat("_moveOffset", - VectorLine.canvas.transform.position.x);
	}

	public void makeDot (int x, int y, Vector2 pos) {
		sections[x, y].points2.Add(pos);
	}

	public void SetColors(int x, int y, List<Color32> cols) {
	}

	public void refresh(int x, int y) {
		sections[x, y].Draw();
	}

	public void removeDot (int x, int y, Vector2 pos) {
		// IndexOf finds the first equal point, so only one copy of a duplicate is removed.
		int dot = sections[x, y].points2.IndexOf(pos);
		if(dot > -1)
			sections[x, y].points2.RemoveAt(dot);
	}

	/// <summary>
	/// Must run before any StartSection call, because it allocates the section grid sized to
	/// allParts.
	/// </summary>
	internal void StartDoor(Transform transform, PartSection[,] allParts) {
		SetParent(transform);
		sections = new VectorLine[allParts.GetLength(0), allParts.GetLength(1)];
		doorMaterial = Door.inst.cakeCam.GetComponentInChildren<Renderer>().material;
		GameMaster.caller.Call("doorSpawned");
	}

	public void StartSection(int x, int y, Vector2 position) {
		if(pool.Count == 0) {
			VectorLine line = new VectorLine("Dots", new List<Vector2>(), fullGraph, 71, LineType.Points);
			line.Draw ();
			pool.Push(line);
		}
		var nSection = pool.Pop();
		// A fresh list stops points from the line's previous use from being drawn.
		nSection.points2 = new List<Vector2> ();
		nSection.drawEnd = 60;
		sections [x, y] = nSection;
		nSection.Draw();

		nSection.rectTransform.localPosition = position;
	}

	/// <summary>
	/// An empty slot pushes nothing, so no null ends up in the pool.
	/// </summary>
	public void RemoveSection(int x, int y) {

		if (pool == null)
			pool = new Stack<VectorLine>();

		if(sections[x, y] != null) {
			pool.Push(sections[x, y]);
			// The line is cleared and redrawn before its slot is nulled, so its dots disappear
			// from screen while it waits in the stack.
			sections[x, y].points2 = new List<Vector2>();
			sections[x, y].Draw();
			sections[x, y] = null;
		}
	}

	void OnDestroy() {
		pool = new Stack<VectorLine>();
	}

	internal void RemoveAllSections() {
			
		if(sections == null)
			return;

		for(int x = sections.GetLength(0) - 1; x >= 0; x--) {
			for(int y = sections.GetLength(1) - 1; y >= 0; y--) {
				if(sections[x, y] != null)
					RemoveSection(x, y);				
			}
		}		

		CakePartManager.currentManager = null;
	}

}
