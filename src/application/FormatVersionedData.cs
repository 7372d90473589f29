using System;
using Alsanor.Core.Data;
using Newtonsoft.Json.Linq;

namespace fenlevio
{
	/// <summary>
	/// A stored text payload with the version of its format, as kept on the device and in the
	/// server's key-value store. Serialize/Deserialize turn it into one JSON string and back (for
	/// PlayerPrefs backups and local files).
	/// </summary>
	public class FormatVersionedData : IFormatVersionedData, ISbsData
	{
		private const string DATA_KEY = "data";
		private const string FORMAT_VERSION_KEY = "formatVersion";

		public string Data { get; set; }
		public int FormatVersion { get; set; }

		public FormatVersionedData()
		{
		}

		public FormatVersionedData(string data, int formatVersion)
		{
			Data = data;
			FormatVersion = formatVersion;
		}

		/// <summary>
		/// Copies data read from the server; null gives empty data.
		/// </summary>
		public FormatVersionedData(ISbsData sbsData)
		{
			if (sbsData != null)
			{
				Data = sbsData.Data;
				FormatVersion = sbsData.FormatVersion;
			}
		}

		public static string Serialize(IFormatVersionedData data)
		{
			JObject json = new JObject();
			json[DATA_KEY] = data.Data;
			json[FORMAT_VERSION_KEY] = data.FormatVersion;
			return json.ToString(Newtonsoft.Json.Formatting.None);
		}

		/// <summary>
		/// Null when the text is not a serialized FormatVersionedData.
		/// </summary>
		public static FormatVersionedData Deserialize(string serialized)
		{
			if (string.IsNullOrEmpty(serialized))
			{
				return null;
			}
			try
			{
				JObject json = JObject.Parse(serialized);
				JToken data = json[DATA_KEY];
				JToken formatVersion = json[FORMAT_VERSION_KEY];
				if (formatVersion == null)
				{
					return null;
				}
				return new FormatVersionedData(data == null || data.Type == JTokenType.Null ? null : (string)data, (int)formatVersion);
			}
			catch (Exception e)
			{
				SBDebug.LogError(e, "Stored data is not FormatVersionedData");
				return null;
			}
		}
	}
}
