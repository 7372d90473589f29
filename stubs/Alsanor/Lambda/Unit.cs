// Stand-in for Alsanor.Lambda (the maker's functional helpers): the Unit value.
namespace Alsanor.Lambda.Data
{
    /// <summary>
    /// The one value of a result that carries nothing.
    /// </summary>
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }
}
