/*
 * Implemented by types that can produce an IFormatVersionedData form of themselves.
 */
namespace fenlevio.foundation
{
    public interface IConvertibleToFormatVersionedData
    {
        IFormatVersionedData ToFormatVersionedData();
    }
}
