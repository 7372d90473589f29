/*
 * Draws every SwayingSprite as one quad in a single shared mesh and shears each quad horizontally
 * over time. Awake sets the material texture and builds vertices, UVs and triangles once; Update
 * then rewrites only the vertices each frame. Quad positions follow each SwayingSprite's
 * localPosition, read at build time and again every frame.
 */
using Spine;
using UnityEngine;

public class SwayingSpritesRenderer : MonoBehaviour {
    public MeshFilter meshFilter;
    public MeshRenderer meshRenderer;

    public SwayingSprite[] swayingSprites;

    Vector3[] _vertices;

    Mesh _mesh;

    void Awake() {
        SetupMaterial();
        PopulateMesh();
    }

    void SetupMaterial() {
        if (swayingSprites.Length > 0) {
            // All quads draw with this one texture, while each quad's UVs are computed against its
            // own sprite's texture.
            meshRenderer.material.mainTexture = swayingSprites[0].sprite.texture;
        }
    }

    void PopulateMesh() {
        var numSprites = swayingSprites.Length;

        _vertices = new Vector3[4 * numSprites];
        var uv = new Vector2[4 * numSprites];

        var indices = new int[6 * numSprites];

        for (var i = 0; i < swayingSprites.Length; i++) {
            var swayingSprite = swayingSprites[i];
            var sprite = swayingSprite.sprite;
            UpdateVertices(i, swayingSprite.transform.localPosition, sprite, 0);

            // textureRect divided by the texture size gives the sprite's region in 0..1 UV space.
            var u1 = sprite.textureRect.xMin / sprite.texture.width;
            var v1 = sprite.textureRect.yMin / sprite.texture.height;
            var u2 = sprite.textureRect.xMax / sprite.texture.width;
            var v2 = sprite.textureRect.yMax / sprite.texture.height;
            uv[i * 4] = new Vector2(u1, v1);
            uv[i * 4 + 1] = new Vector2(u2, v1);
            uv[i * 4 + 2] = new Vector2(u1, v2);
            uv[i * 4 + 3] = new Vector2(u2, v2);

            // Vertices are 0 bottom-left, 1 bottom-right, 2 top-left, 3 top-right; triangles 0-2-1
            // and 3-1-2 are clockwise with x right and y up.
            indices[i * 6] = i * 4 + 0;
            indices[i * 6 + 1] = i * 4 + 2;
            indices[i * 6 + 2] = i * 4 + 1;
            indices[i * 6 + 3] = i * 4 + 3;
            indices[i * 6 + 4] = i * 4 + 1;
            indices[i * 6 + 5] = i * 4 + 2;
        }

        _mesh = meshFilter.mesh;
        _mesh.vertices = _vertices;
        _mesh.uv = uv;
        _mesh.triangles = indices;
        meshFilter.mesh = _mesh;
    }

    void UpdateVertices(int index, Vector3 position, Sprite sprite, float skew) {
        var width = sprite.rect.width / sprite.pixelsPerUnit;
        var height = sprite.rect.height / sprite.pixelsPerUnit;
        var x = sprite.pivot.x / sprite.rect.width;
        var y = sprite.pivot.y / sprite.rect.height;
        // The shear pivots on the sprite's pivot row: with pivot y = 0.5, skew 0.2 and width 2,
        // the top edge shifts by +0.2 and the bottom by -0.2, so the pivot stays put.
        var topSkew = skew * (1 - y);
        var bottomSkew = -skew * y;
        _vertices[index * 4 + 0] = new Vector3(bottomSkew * width, 0, 0);
        _vertices[index * 4 + 1] = new Vector3((bottomSkew + 1) * width, 0, 0);
        _vertices[index * 4 + 2] = new Vector3(topSkew * width, height, 0);
        _vertices[index * 4 + 3] = new Vector3((topSkew + 1) * width, height, 0);
        for (var i = 0; i < 4; i++) {
            // Moves the quad so the sprite's pivot lands on position.
            _vertices[index * 4 + i].x -= (x * width - position.x);
            _vertices[index * 4 + i].y -= (y * height - position.y);
        }
    }

    protected void Update() {
        for (var i = 0; i < swayingSprites.Length; i++) {
            var swayingSprite = swayingSprites[i];
            var sprite = swayingSprite.sprite;
            var skew = swayingSprite.amplitude * MathUtils.Sin(Time.time / swayingSprite.frequency + swayingSprite.phase);
            UpdateVertices(i, swayingSprite.transform.localPosition, sprite, skew);
        }

        _mesh.vertices = _vertices;
        meshFilter.mesh = _mesh;
    }
}
