// Stand-in for Vectrosity (VectorLine): a line of points under the shared canvas. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Points }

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

        public List<Vector2> points2;
        public int drawEnd;
        public readonly RectTransform rectTransform;

        public VectorLine(string name, List<Vector2> points, Texture texture, float width, LineType lineType)
        {
            points2 = points;
            var go = new GameObject(name);
            rectTransform = go.AddComponent<RectTransform>();
            rectTransform.SetParent(canvas.transform, false);
        }

        public void Draw() { }
    }
}
