/*
 * An extra-shots offer: a package name, the bubble colors it holds and an integer price.
 */
namespace fenlevio.gameplay
{
    public struct ExtraShotsPackageConfig
    {
        public string packageName;
        public BubbleColor[] colors;
        public int price;
    }
}
