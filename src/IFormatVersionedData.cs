namespace fenlevio
{
    /// <summary>
    /// Each class that wants to save something compatible with format versioning needs to implement this.
    /// This class represents one version of this data
    /// </summary>
    public interface IFormatVersionedData
    {
        /// <summary>
        /// The payload is kept as a string next to its format version, so loaders can tell which
        /// format the data was written in.
        /// </summary>
        string Data { get; set; }
        int FormatVersion { get; set; }
    }
}
