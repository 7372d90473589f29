/*
 * A UI graphic that draws twelve spokes around the centre of its rect, each a strip of three
 * quads, and takes its look from the material's texture.
 */
using UnityEngine.UI; using UnityEngine;

public class UISpinner : MaskableGraphic
{
    public override Texture mainTexture
    {
        get { return material.mainTexture; }
    }

    const int numSegments = 12;
    const float innerRadius = 0.4f; // to 1.0
    const float outerRadius = 0.9f; // to 1.0
    const float thickness = 0.1f;

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        Color32 color32 = color;

        Rect rect = GetPixelAdjustedRect();
        Vector2 center = new Vector2(rect.x + rect.width / 2f, rect.y + rect.height / 2f);
        // Sizes scale with half the shorter side: a 100 by 60 rect gives 30, so spokes run from 12
        // to 27 units out and are 6 units wide.
        float maxSize = Mathf.Min(rect.width, rect.height) / 2f;

        for (int i = 0; i < numSegments; i++)
        {
            float segmentAngle = -2f * Mathf.PI * i / numSegments;
            float cosAngle = Mathf.Cos(segmentAngle);
            float sinAngle = Mathf.Sin(segmentAngle);
            Vector2 baseDir = maxSize * new Vector2(cosAngle, sinAngle);
            // Perpendicular to the spoke and scaled so the strip's half-width is thickness times
            // maxSize.
            Vector2 perp = thickness * maxSize * new Vector2(sinAngle, -1f * cosAngle);

            // U is 2i or 2i+1, so each spoke has its own unit-wide u range; v rises from 0 at the
            // inner end to 0.5 at the midpoint, holds 0.5 up to outerRadius minus thickness, and
            // reaches 1 at the tip.
            vh.AddVert(center + innerRadius * baseDir - perp, color32, new Vector2(2 * i + 0f, 0f));
            vh.AddVert(center + innerRadius * baseDir + perp, color32, new Vector2(2 * i + 1f, 0f));
            vh.AddVert(center + 0.5f * baseDir + perp, color32, new Vector2(2 * i + 1f, 0.5f));
            vh.AddVert(center + 0.5f * baseDir - perp, color32, new Vector2(2 * i + 0f, 0.5f));
            vh.AddVert(center + (outerRadius - thickness) * baseDir + perp, color32, new Vector2(2 * i + 1f, 0.5f));
            vh.AddVert(center + (outerRadius - thickness) * baseDir - perp, color32, new Vector2(2 * i + 0f, 0.5f));
            vh.AddVert(center + outerRadius * baseDir - perp, color32, new Vector2(2 * i + 0f, 1f));
            vh.AddVert(center + outerRadius * baseDir + perp, color32, new Vector2(2 * i + 1f, 1f));

            int startIndex = 8 * i;
            vh.AddTriangle(startIndex + 0, startIndex + 2, startIndex + 1);
            vh.AddTriangle(startIndex + 3, startIndex + 2, startIndex + 0);
            vh.AddTriangle(startIndex + 2, startIndex + 3, startIndex + 4);
            vh.AddTriangle(startIndex + 5, startIndex + 4, startIndex + 3);
            vh.AddTriangle(startIndex + 4, startIndex + 5, startIndex + 6);
            vh.AddTriangle(startIndex + 7, startIndex + 4, startIndex + 6);
        }
    }
}
