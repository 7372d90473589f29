using System;
using System.IO;
using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// Stores FormatVersionedData as one file per name under the persistent data path (user data,
	/// command bucket), or under the cache path for data that may be rebuilt (isCache). Files are
	/// written to a temporary file first and then moved over the old one, so a crash mid-write
	/// keeps the old copy.
	/// </summary>
	public class SbsLocalStorage : ILocalStorage
	{
		private const string FOLDER = "sbs";
		private const string FILE_EXTENSION = ".json";
		private const string TEMPORARY_EXTENSION = ".tmp";

		private readonly bool _isCache;

		public SbsLocalStorage(bool isCache)
		{
			_isCache = isCache;
		}

		/// <summary>
		/// Null when nothing is stored under the name; throws when the file cannot be read.
		/// </summary>
		public IFormatVersionedData Load(string name)
		{
			string path = GetPath(name);
			if (!File.Exists(path))
			{
				return null;
			}
			return FormatVersionedData.Deserialize(File.ReadAllText(path));
		}

		public void Save(string name, IFormatVersionedData data)
		{
			string path = GetPath(name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			string temporaryPath = path + TEMPORARY_EXTENSION;
			File.WriteAllText(temporaryPath, FormatVersionedData.Serialize(data));
			File.Move(temporaryPath, path, true);
		}

		public void Delete(string name)
		{
			string path = GetPath(name);
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}

		public bool Exists(string name)
		{
			return File.Exists(GetPath(name));
		}

		private string GetPath(string name)
		{
			string root = _isCache ? Application.temporaryCachePath : Application.persistentDataPath;
			return Path.Combine(root, FOLDER, name + FILE_EXTENSION);
		}
	}
}
