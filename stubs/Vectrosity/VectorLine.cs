// Stand-in for Vectrosity (VectorLine): a line of points under the shared canvas. Nothing is drawn; Draw
// keeps the points it would show.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete, Points }

    public class VectorLine
    {
        static Canvas sharedCanvas;

        /// <summary>The canvas every line sits on, made when first needed (again if it was destroyed).</summary>
        public static Canvas canvas
        {
            get
            {
                if (sharedCanvas == null) sharedCanvas = new GameObject("VectorCanvas").AddComponent<Canvas>();
                return sharedCanvas;
            }
        }

        public string name;
        public List<Vector2> points2;
        public Texture texture;
        public float lineWidth;
        public LineType lineType;
        public int drawEnd;
        public readonly RectTransform rectTransform;
        /// <summary>The points shown by the last Draw.</summary>
        public List<Vector2> drawnPoints = new List<Vector2>();

        public VectorLine(string name, List<Vector2> points, Texture texture, float width, LineType lineType)
        {
            this.name = name;
            points2 = points;
            this.texture = texture;
            lineWidth = width;
            this.lineType = lineType;
            var go = new GameObject(name);
            rectTransform = go.AddComponent<RectTransform>();
            rectTransform.SetParent(canvas.transform, false);
        }

        public void Draw() { drawnPoints = new List<Vector2>(points2); }
    }
}
