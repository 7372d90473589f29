namespace fenlevio.city
{
    /// <summary>
    /// Value type, so each holder gets its own copy of path and score.
    /// </summary>
    public struct FacebookUIScoreData
    {
        public Alsanor.LitJSON.NodePath nodePath;
        public int score;
        
        public FacebookUIScoreData(Alsanor.LitJSON.NodePath nodePath, int score)
        {
            this.nodePath = nodePath;
            this.score = score;
        }
    }
}
