/// <summary>
/// Constants for the main branch's number and name, and a node index offset.
/// </summary>
public class BranchConstants
{
    public const int MAIN_BRANCH = 1;
    public const string MAIN = "main";
    public const int NODE_INDEX_OFFSET = 1;
}
