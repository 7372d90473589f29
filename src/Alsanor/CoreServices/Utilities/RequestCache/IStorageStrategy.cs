/*
 * Contract for a path-keyed store that holds cached response bodies with their ETags, supporting
 * per-path removal and full clearing.
 */
namespace Alsanor.CoreServices.Utilities.RequestCache
{
	public interface IStorageStrategy
	{
		void Store(string path, string data, string etag);

		bool HasValue(string path);
		void RemoveValue(string path);

		string GetValue(string path);

		void SetEtagForPath(string path, string eTag);

		string GetEtagForPath(string path);

		void Clear();
	}
}
