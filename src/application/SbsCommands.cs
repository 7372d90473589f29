using System;
using System.Collections.Generic;
using Alsanor.LitJSON;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// The command bucket: commands the server queued for this player (grants, fixes, overrides),
	/// each marked with its result once consumed. Kept on the device and in the server bucket.
	/// </summary>
	[Serializable]
	public class SbsCommands : IConvertibleToFormatVersionedData
	{
		/// <summary>
		/// Bump NUMBER when the stored shape changes; newer data is not read by this build.
		/// </summary>
		private static class FormatVersion
		{
			public const int NUMBER = 1;
		}

		public List<SbsCommandData> commands = new List<SbsCommandData>();

		public IFormatVersionedData ToFormatVersionedData()
		{
			return new FormatVersionedData(JsonMapper.ToJson(this), FormatVersion.NUMBER);
		}

		public static bool IsFormatVersionedDataNewerThanSupported(IFormatVersionedData sbsData)
		{
			return sbsData != null && sbsData.FormatVersion > FormatVersion.NUMBER;
		}

		public static SbsCommands FromFormatVersionedData(IFormatVersionedData sbsData)
		{
			if (sbsData == null || string.IsNullOrEmpty(sbsData.Data))
			{
				return new SbsCommands();
			}
			if (IsFormatVersionedDataNewerThanSupported(sbsData))
			{
				throw new UnityEngine.UnityException("Command bucket format " + sbsData.FormatVersion + " is newer than supported");
			}
			SbsCommands result = JsonMapper.ToObject<SbsCommands>(sbsData.Data);
			if (result == null)
			{
				result = new SbsCommands();
			}
			if (result.commands == null)
			{
				result.commands = new List<SbsCommandData>();
			}
			return result;
		}

		/// <summary>
		/// All commands of both lists, once per id; where both hold a command, the consumed copy
		/// wins, so a command is never consumed twice. Commands without an id are kept as they are.
		/// </summary>
		public static SbsCommands Merge(SbsCommands mine, SbsCommands server)
		{
			SbsCommands merged = new SbsCommands();
			Dictionary<string, int> indexById = new Dictionary<string, int>(StringComparer.Ordinal);
			foreach (SbsCommands source in new[] { mine, server })
			{
				if (source == null || source.commands == null)
				{
					continue;
				}
				foreach (SbsCommandData command in source.commands)
				{
					if (command == null)
					{
						continue;
					}
					int index;
					if (command.id != null && indexById.TryGetValue(command.id, out index))
					{
						if (!merged.commands[index].WasConsumed() && command.WasConsumed())
						{
							merged.commands[index] = command;
						}
						continue;
					}
					if (command.id != null)
					{
						indexById[command.id] = merged.commands.Count;
					}
					merged.commands.Add(command);
				}
			}
			return merged;
		}
	}
}
