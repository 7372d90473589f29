// Stand-in for UnityEngine.Font (Unity engine): a named font asset; no glyphs here.
namespace UnityEngine
{
    public class Font : Object
    {
        /// <summary>A blank font, as the placeholder for missing art.</summary>
        public Font()
        {
            name = "";
        }

        public Font(string name)
        {
            this.name = name;
        }
    }
}
