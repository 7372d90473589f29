using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// This class derives from MaskableGraphic, which means it can be used in calculating RectMasks.
public class UIUnderline : MaskableGraphic
{
	public UITextWithLinks textWithLinks;
	public float strokeWidth = 2.0f;

	private readonly List<Rect> _reusableUnderlines = new List<Rect>();

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		// Cleared before the null check so no stale quads remain.
		vh.Clear();
		if (textWithLinks == null) return; // causes problems with VertexHelper
		// The list is reused across rebuilds; GetUnderlines clears it first.
		textWithLinks.GetUnderlines(strokeWidth, _reusableUnderlines);

		for (int i = 0; i < _reusableUnderlines.Count; i++)
		{
			Rect rect = _reusableUnderlines[i];
			// cast to Color32 necessary to work around a Unity 4.6.4p2 compile error operator ==(Color, Color32) can not merge types
			vh.AddVert(new Vector3(rect.xMin, rect.yMin), (Color32)color, new Vector2(0f, 0f));
			vh.AddVert(new Vector3(rect.xMin, rect.yMax), (Color32)color, new Vector2(0f, 1f));
			vh.AddVert(new Vector3(rect.xMax, rect.yMax), (Color32)color, new Vector2(1f, 1f));
			vh.AddVert(new Vector3(rect.xMax, rect.yMin), (Color32)color, new Vector2(1f, 0f));
			// Each rect adds four vertices, so rect i's quad starts at vertex 4 * i.
			vh.AddTriangle(4 * i, 4 * i + 1, 4 * i + 2);
			vh.AddTriangle(4 * i + 2, 4 * i + 3, 4 * i);
		}
	}
}
