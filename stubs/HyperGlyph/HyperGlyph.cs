using System.Collections.Generic;
using UnityEngine;

// Stand-in for the HyperGlyph gesture-recognition package. The set names its glyphs; the stand-in
// only knows closed loops: a stroke that turns through a full circle and ends near its start is
// reported under the set's first glyph name ("Circle" by default).
public class GestureSet : ScriptableObject
{
	public string[] glyphNames = { "Circle" };
}

public class HyperGlyphResult
{
	public string glyphname;
}

public static class HyperGlyph
{
	static GestureSet s_Set;

	public static void Init(GestureSet set)
	{
		s_Set = set;
	}

	public static HyperGlyphResult Recognize(List<Vector2> points)
	{
		HyperGlyphResult result = new HyperGlyphResult();
		if (points == null || points.Count < 8)
		{
			return result;
		}
		float turned = 0f, length = 0f;
		for (int i = 1; i < points.Count; i++)
		{
			Vector2 d = points[i] - points[i - 1];
			length += d.magnitude;
			if (i > 1)
			{
				Vector2 p = points[i - 1] - points[i - 2];
				float a = Mathf.Atan2(d.y, d.x) - Mathf.Atan2(p.y, p.x);
				if (a > Mathf.PI) a -= 2f * Mathf.PI;
				if (a < -Mathf.PI) a += 2f * Mathf.PI;
				turned += a;
			}
		}
		bool closed = (points[points.Count - 1] - points[0]).magnitude < length * 0.2f;
		if (closed && Mathf.Abs(turned) >= 1.5f * Mathf.PI)
		{
			result.glyphname = s_Set != null && s_Set.glyphNames != null && s_Set.glyphNames.Length > 0 ? s_Set.glyphNames[0] : "Circle";
		}
		return result;
	}
}
