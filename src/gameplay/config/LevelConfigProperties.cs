/*
 * Holds level-wide settings such as shot count, objective, color probabilities, cannon spawning
 * rules, feature overrides and an auto-test program text, and writes or reads them as one binary
 * block. Serialize and deserialize walk the fields in the same fixed order. Each variable-length
 * list is prefixed with an Int32 count, and each cannon rule is handed to its own serializer.
 * Reading does not check the version; ValidateVersion compares it against CURRENT_VERSION. A
 * ScriptableObject wrapper around a LevelConfig sits alongside.
 */
using System.IO;
using System.Text;
using System;
using UnityEngine;
using System.Collections.Generic;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class LevelConfigProperties
	{
        public class Constants
        {
            /// <summary>
            /// Version stamped on new configs; ValidateVersion rejects any other value.
            /// </summary>
            public const int CURRENT_VERSION = 4;
        }

		public int version = Constants.CURRENT_VERSION;
		public int numberOfShots;
		/// <summary>
		/// Range only limits the Unity Inspector slider; the serializers do not clamp the value.
		/// </summary>
		[Range(0f, 3f)] public float pixiesMultiplier = 1f;
		public ObjectiveType objectiveType;
		public int objectiveGoal;
		public float[] levelColorGroupProbabilties;
		public PowerUpType designatedCompanion;
		[Range(.5f, 2f)] public float companionFillUpSpeedMultiplier = 1f;
		public float heightWhereBubblesEnd;
		public float extraSpaceOnTop;
		public CannonSpawningRuleConfig[] cannonSpawningRules;
		public List<LevelFeatureOverride> levelFeatureOverrides = new List<LevelFeatureOverride>();
		[TextArea(3, 10)]
		public string autoTestProgram;

		/// <summary>
		/// Total level height; for example, bubbles ending at 20 plus 5 extra on top gives 25.
		/// </summary>
		public float LevelHeight
		{
			get { return heightWhereBubblesEnd + extraSpaceOnTop; }
		}

        /// <summary>
        /// Returns true only on an exact match with CURRENT_VERSION and logs an error otherwise, so
        /// a config saved as version 3 fails.
        /// </summary>
        public bool ValidateVersion()
        {
            bool result = version == Constants.CURRENT_VERSION;

            if (!result)
            {
                Debug.LogError("Level config version is outdated!");
            }

            return result;
        }

		/// <summary>
		/// levelColorGroupProbabilties and cannonSpawningRules must be non-null, since their
		/// lengths are read directly.
		/// </summary>
		public void SerializeLevelConfigPropertiesBytes(BinaryWriter writer)
		{
			writer.Write(version);
			writer.Write(numberOfShots);
			writer.Write(pixiesMultiplier);
			writer.Write((short) objectiveType);
			writer.Write(objectiveGoal);

			int levelColorProbabilitiesLength = levelColorGroupProbabilties.Length;
			writer.Write(levelColorProbabilitiesLength);

			for (int i = 0; i < levelColorProbabilitiesLength; i++)
			{
				writer.Write(levelColorGroupProbabilties[i]);
			}

			writer.Write((short) designatedCompanion);
			writer.Write(companionFillUpSpeedMultiplier);
			writer.Write(heightWhereBubblesEnd);
			writer.Write(extraSpaceOnTop);

			int cannonSpawningRuleSize = cannonSpawningRules.Length;
			writer.Write(cannonSpawningRuleSize);

			for (int i = 0; i < cannonSpawningRuleSize; i++)
			{
				cannonSpawningRules[i].SerializeBytes(writer);
			}

			// Feature overrides are stored as one signed byte each after an Int32 count.
			writer.Write(levelFeatureOverrides.Count);
			for (int i = 0; i < levelFeatureOverrides.Count; i++)
			{
				writer.Write((sbyte) levelFeatureOverrides[i]);
			}

			// A null program is written as a zero byte count, and reading turns it into an empty
			// string. The count is in UTF-8 bytes, not characters, so "héllo" gives 6.
			byte[] autoTestProgramStrings = new byte[0];

			if (autoTestProgram != null)
			{
				autoTestProgramStrings = Encoding.UTF8.GetBytes(autoTestProgram);
			}

			writer.Write(autoTestProgramStrings.Length);

			for (int i = 0; i < autoTestProgramStrings.Length; i++)
			{
				writer.Write(autoTestProgramStrings[i]);
			}
		}

		public void DeserializeLevelConfigPropertiesBytes(BinaryReader reader)
		{
			version = reader.ReadInt32();
			numberOfShots = reader.ReadInt32();
			pixiesMultiplier = reader.ReadSingle();
			objectiveType = (ObjectiveType) reader.ReadInt16();
			objectiveGoal = reader.ReadInt32();

			int levelColorProbabilitiesLength = reader.ReadInt32();
			levelColorGroupProbabilties = new float[levelColorProbabilitiesLength];

			for (int i = 0; i < levelColorProbabilitiesLength; i++)
			{
				levelColorGroupProbabilties[i] = reader.ReadSingle();
			}

			designatedCompanion = (PowerUpType) reader.ReadInt16();
			companionFillUpSpeedMultiplier = reader.ReadSingle();
			heightWhereBubblesEnd = reader.ReadSingle();
			extraSpaceOnTop = reader.ReadSingle();

			// Each rule is created fresh, so DeserializeBytes fills its default five-slot array.
			int cannonSpawningRuleSize = reader.ReadInt32();
			cannonSpawningRules = new CannonSpawningRuleConfig[cannonSpawningRuleSize];

			for (int i = 0; i < cannonSpawningRuleSize; i++)
			{
				CannonSpawningRuleConfig cannonSpawningRuleConfig = new CannonSpawningRuleConfig();
				cannonSpawningRuleConfig.DeserializeBytes(reader);
				cannonSpawningRules[i] = cannonSpawningRuleConfig;
			}

			int levelFeatureOverrideSize = reader.ReadInt32();
			levelFeatureOverrides = new List<LevelFeatureOverride>(levelFeatureOverrideSize);
			for (int i = 0; i < levelFeatureOverrideSize; i++)
			{
				LevelFeatureOverride levelFeatureOverride = (LevelFeatureOverride)reader.ReadSByte();
				levelFeatureOverrides.Add(levelFeatureOverride);
			}

			autoTestProgram = string.Empty;
			int stringLength = reader.ReadInt32();

			if (stringLength > 0)
			{
				byte[] autoTestProgramStrings = new byte[stringLength];

				for (int i = 0; i < stringLength; i++)
				{
					autoTestProgramStrings[i] = reader.ReadByte();
				}

				autoTestProgram = Encoding.UTF8.GetString(autoTestProgramStrings);
			}
		}
    }


    [Serializable]
    public class LevelConfigWrapper : ScriptableObject
    {
        public LevelConfig levelConfig;
    }
}
