/*
 * Keeps decoded images as sprites keyed by id, both in memory and as files in an ImageCache folder
 * under the persistent data path. Initialize reloads the saved files into memory. AddImageData
 * decodes new bytes, stores the sprite, writes the raw bytes to disk and raises
 * CacheUpdatedSignal. HasSprite and GetSprite read only the in-memory table and answer false or
 * null for a null id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Signals;
using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// Images by id (profile pictures and the like), kept as sprites in memory and as files under
	/// the persistent data path, so they survive restarts. Initialize loads the saved files.
	/// </summary>
	public class ImageCacheService : MonoBehaviour, IImageCacheService
	{
		private const string CACHE_FOLDER = "ImageCache";
		private const string FILE_EXTENSION = ".img";

		private readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>(StringComparer.Ordinal);
		private readonly Signal _cacheUpdatedSignal = new Signal();

		public Signal CacheUpdatedSignal { get { return _cacheUpdatedSignal; } }

		public void Initialize()
		{
			string folder = GetCacheFolder();
			if (!Directory.Exists(folder))
			{
				return;
			}
			foreach (string path in Directory.GetFiles(folder, "*" + FILE_EXTENSION))
			{
				// File names are ids escaped with Uri.EscapeDataString, so an id "a/b" is saved as
				// "a%2Fb.img" and unescaped back here.
				string id = Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(path));
				try
				{
					Sprite sprite = CreateSprite(File.ReadAllBytes(path));
					if (sprite != null)
					{
						_sprites[id] = sprite;
					}
				}
				catch (Exception e)
				{
					// An unreadable file is logged and skipped, and the other files still load.
					// Initialize raises no signal.
					SBDebug.LogError(e, "Could not read cached image " + id);
				}
			}
		}

		public bool HasSprite(string id)
		{
			return id != null && _sprites.ContainsKey(id);
		}

		public Sprite GetSprite(string id)
		{
			Sprite sprite;
			return id != null && _sprites.TryGetValue(id, out sprite) ? sprite : null;
		}

		public void AddImageData(string id, byte[] data)
		{
			Sprite sprite = CreateSprite(data);
			if (sprite == null)
			{
				SBDebug.LogWarning("Image data is not an image", id);
				return;
			}
			// The sprite stays in memory even if saving below fails, and the signal is still
			// raised. Data that is not an image stores nothing and raises nothing.
			_sprites[id] = sprite;
			try
			{
				Directory.CreateDirectory(GetCacheFolder());
				File.WriteAllBytes(Path.Combine(GetCacheFolder(), Uri.EscapeDataString(id) + FILE_EXTENSION), data);
			}
			catch (Exception e)
			{
				SBDebug.LogError(e, "Could not save cached image " + id);
			}
			_cacheUpdatedSignal.Dispatch();
		}

		private static Sprite CreateSprite(byte[] data)
		{
			// 2x2 is only a starting size. LoadImage resizes the texture to the decoded PNG or
			// JPG, and returns false for other data.
			Texture2D texture = new Texture2D(2, 2);
			if (data == null || !texture.LoadImage(data))
			{
				return null;
			}
			return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}

		private static string GetCacheFolder()
		{
			return Path.Combine(Application.persistentDataPath, CACHE_FOLDER);
		}
	}
}
