using System.Text;
using UnityEngine;

/// <summary>
/// Wraps the text of a TextMesh into lines no wider than myWidth, breaking at spaces, or anywhere
/// in text without spaces. Without font metrics, a glyph is taken as half a character size wide,
/// or a whole one for the wide East Asian glyphs.
/// </summary>
public class TextWidthLimiter : MonoBehaviour
{
	public float myWidth;

	TextMesh tm;
	string wrapped;

	void Awake()
	{
		tm = GetComponent<TextMesh>();
	}

	void LateUpdate()
	{
		if (myWidth <= 0 || tm.text == wrapped) return;
		wrapped = Wrap(tm.text);
		tm.text = wrapped;
	}

	string Wrap(string text)
	{
		float em = tm.characterSize * tm.fontSize * 0.1f;
		StringBuilder sb = new StringBuilder();
		int lineStart = 0, lastSpace = -1;
		float lineWidth = 0;
		foreach (char c in text) {
			if (c == '\n') {
				sb.Append(c);
				lineStart = sb.Length;
				lastSpace = -1;
				lineWidth = 0;
				continue;
			}
			float w = c >= '\u1100' ? em : em * 0.5f;
			if (lineWidth + w > myWidth && sb.Length > lineStart) {
				if (lastSpace >= lineStart) {
					sb[lastSpace] = '\n';
					lineStart = lastSpace + 1;
					lineWidth = 0;
					for (int i = lineStart; i < sb.Length; i++) lineWidth += sb[i] >= '\u1100' ? em : em * 0.5f;
				} else {
					sb.Append('\n');
					lineStart = sb.Length;
					lineWidth = 0;
				}
				lastSpace = -1;
			}
			if (c == ' ') lastSpace = sb.Length;
			sb.Append(c);
			lineWidth += w;
		}
		return sb.ToString();
	}
}
