// Stand-in for 2D Toolkit's bitmap text (tk2dTextMesh, tk2dFontData): keeps the text and its settings.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] string _text = "";
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;
    [SerializeField] TextAnchor _anchor = TextAnchor.LowerLeft;
    [SerializeField] tk2dFontData _font;
    [SerializeField] int _wordWrapWidth;
    [SerializeField] int _wordWrapHeight;
    public MeshFilter meshFilter;
    public Mesh mesh;

    public string text { get { return _text; } set { _text = value; } }
    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }
    public TextAnchor anchor { get { return _anchor; } set { _anchor = value; } }
    public int wordWrapWidth { get { return _wordWrapWidth; } set { _wordWrapWidth = value; } }
    public int wordWrapHeight { get { return _wordWrapHeight; } set { _wordWrapHeight = value; } }

    /// <summary>The bitmap font; a blank one unless the host gives one.</summary>
    public tk2dFontData font
    {
        get { if (_font == null) _font = new tk2dFontData(); return _font; }
        set { _font = value; }
    }

    /// <summary>Rebuilds the mesh from the settings; there is nothing to draw here.</summary>
    public void Commit() { }
}

public class tk2dFontData : Object { }
