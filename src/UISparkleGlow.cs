/*
 * A UI graphic that fills its rect with one textured quad and sends the real elapsed time to its
 * material each frame, so the shader can animate.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class UISparkleGlow : MaskableGraphic
{
    private int _unscaledTimeID;

    public override Texture mainTexture
    {
        get { return material.mainTexture; }
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        var color32 = (Color32) color;
        var rect = GetPixelAdjustedRect();

        vh.AddVert(new Vector2(rect.xMin, rect.yMin), color32, new Vector2(0, 0));
        vh.AddVert(new Vector2(rect.xMax, rect.yMin), color32, new Vector2(1, 0));
        vh.AddVert(new Vector2(rect.xMax, rect.yMax), color32, new Vector2(1, 1));
        vh.AddVert(new Vector2(rect.xMin, rect.yMax), color32, new Vector2(0, 1));

        vh.AddTriangle(0, 1, 2);
        vh.AddTriangle(2, 3, 0);
    }

    protected override void Start()
    {
        base.Start();
        _unscaledTimeID = Shader.PropertyToID("_UnscaledTime");
        // Each instance gets its own copy, so setting the time property does not change the shared
        // material asset or other glows.
        material = Instantiate(material); // Make an unique material instance
    }

    [UsedImplicitly]
    protected void Update()
    {
        // realtimeSinceStartup ignores Time.timeScale, so the effect keeps moving when time scale
        // is zero.
        material.SetFloat(_unscaledTimeID, Time.realtimeSinceStartup);
    }
}
