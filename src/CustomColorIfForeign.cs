using System;
using UnityEngine;

/// <summary>
/// The color a text takes when it falls back to the built-in font for a foreign language;
/// initialColor keeps the color it had before.
/// </summary>
public class CustomColorIfForeign : MonoBehaviour
{
	public Color color = Color.white;
	[NonSerialized]
	public Color initialColor;
}
