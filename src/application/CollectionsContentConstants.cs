/*
 * Holds two string constants: the PNG file extension and the file name for a collection set.
 */
namespace fenlevio.application
{
    public static class CollectionsContentConstants
    {
        public const string PNG_FILE_EXTENSION = ".png";
        public const string COLLECTION_SET_FILE = "image";
    }
}
