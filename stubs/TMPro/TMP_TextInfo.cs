// Stand-in for TMPro.TMP_TextInfo, TMP_CharacterInfo, TMP_MeshInfo and TMP_PageInfo (TextMesh Pro): the per-character, mesh and page data of a laid-out text.
using UnityEngine;

namespace TMPro
{
    public struct TMP_CharacterInfo
    {
        public char character;
        public int index;
        public bool isVisible;
        public int lineNumber;
        public int pageNumber;
        public int vertexIndex;
        public int materialReferenceIndex;
        public Vector3 bottomLeft;
        public Vector3 topRight;
    }

    /// <summary>
    /// Holds only positions and colors, while TextMesh Pro's mesh info also carries UVs, triangles
    /// and the mesh.
    /// </summary>
    public struct TMP_MeshInfo
    {
        public int vertexCount;
        public Vector3[] vertices;
        public Color32[] colors32;
    }

    public struct TMP_PageInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
    }

    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount;
        public int lineCount;
        public int pageCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];
        public TMP_PageInfo[] pageInfo = new TMP_PageInfo[0];

        public TMP_TextInfo() { }

        public TMP_TextInfo(TMP_Text textComponent)
        {
            this.textComponent = textComponent;
        }
    }
}
