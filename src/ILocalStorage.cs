/*
 * Declares storage of IFormatVersionedData records by name, with load, save, delete and an
 * existence check.
 */
namespace fenlevio
{
    public interface ILocalStorage
    {
        IFormatVersionedData Load(string name);
        void Save(string name, IFormatVersionedData data);
        void Delete(string name);
        bool Exists(string name);
    }
}
