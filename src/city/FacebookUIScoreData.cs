/*
 * Value pair of a node path and a score, read by the friend list panels.
 */
namespace fenlevio.city
{
    public struct FacebookUIScoreData
    {
        public NodePath nodePath;
        public int score;
        
        public FacebookUIScoreData(NodePath nodePath, int score)
        {
            this.nodePath = nodePath;
            this.score = score;
        }
    }
}
