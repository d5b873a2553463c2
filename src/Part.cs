/*
 * One carvable dot: its position within a section and its bit index.
 */
using UnityEngine;

public class Part
{
    public Vector2 position;
    public int index;

    public Part(Vector2 position, int index)
    {
        this.position = position;
        this.index = index;
    }
}
