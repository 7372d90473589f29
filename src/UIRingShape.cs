/*
 * A UI graphic that draws a ring as segmentCount separate quads spaced evenly around the centre of
 * its rect, textured from the material's main texture.
 */
using UnityEngine.UI; using UnityEngine;

public class UIRingShape : MaskableGraphic
{
    public override Texture mainTexture
    {
        get { return material.mainTexture; }
    }

    /// <summary>
    /// Not a true radius: it is the fraction of the way from a line through the centre out to the
    /// rim where each quad's inner edge sits, so 0 reaches the centre and 1 gives zero thickness.
    /// </summary>
    [Range(0.0f, 1.0f)] public float innerRadius = 0;
    public bool cutoffInnerTexture;
    
    public int segmentCount = 12;
    public float thicknessFactor = 1f;
    

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();

        var color32 = (Color32) color;

        var rect = GetPixelAdjustedRect();
        var x = rect.x;
        var y = rect.y;
        var width = rect.width;
        var height = rect.height;
        var center = new Vector2(x + width / 2f, y + height / 2f);
        var outerRadius = Mathf.Min(width, height) / 2f;

        // Half the angular width of one quad: with 12 segments and thicknessFactor 1 it is 15
        // degrees, so each quad spans 30 degrees and neighbours meet without gaps; smaller factors
        // open gaps.
        var segmentAngle = Mathf.PI / segmentCount * thicknessFactor;
        for (var i = 0; i < segmentCount; i++)
        {
            var angle = -2f * Mathf.PI * i / segmentCount;
            var leftAngle = angle - segmentAngle;
            var rightAngle = angle + segmentAngle;

            var leftDirX = Mathf.Cos(leftAngle);
            var leftDirY = Mathf.Sin(leftAngle);
            var rightDirX = Mathf.Cos(rightAngle);
            var rightDirY = Mathf.Sin(rightAngle);

            var leftPoint = outerRadius * new Vector2(leftDirX, leftDirY);
            var rightPoint = outerRadius * new Vector2(rightDirX, rightDirY);

            var outerLeftPoint = center + leftPoint;
            var outerRightPoint = center + rightPoint;

            // Half the outer chord; offsetting the centre by it gives a chord-length line through
            // the centre, parallel to the rim edge, and the inner corners are lerped from it.
            var lineCenter = (outerRightPoint - outerLeftPoint) / 2;
            var innerLeft = center - lineCenter;
            var innerRight = center + lineCenter;

            var innerLeftPoint = Vector2.Lerp(innerLeft, outerLeftPoint, innerRadius);
            var innerRightPoint = Vector2.Lerp(innerRight, outerRightPoint, innerRadius);

            // With cutoff, innerRadius 0.25 puts the inner edge at v 0.75, so the texture is
            // cropped rather than squeezed into the thinner band.
            var inner = cutoffInnerTexture ? 1 - innerRadius : 1;

            vh.AddVert(outerLeftPoint, color32, new Vector2(0, 0));
            vh.AddVert(outerRightPoint, color32, new Vector2(1, 0));
            vh.AddVert(innerLeftPoint, color32, new Vector2(0, inner));
            vh.AddVert(innerRightPoint, color32, new Vector2(1, inner));

            var index = 4 * i;
            // First triangle
            vh.AddTriangle(index + 2, index + 1, index + 0);
            // Second triangle
            vh.AddTriangle(index + 2, index + 3, index + 1);
        }
    }
}
