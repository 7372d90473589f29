/*
 * Holds one cannon spawning rule: five probability values and a repeated-colors reduction mode.
 * Both are written to and read from a binary stream in the same fixed order.
 */
using System;
using System.IO;

namespace fenlevio.gameplay.config
{
    [Serializable]
    public class CannonSpawningRuleConfig
	{
		public RepeatedColorsReductionType repeatedColorsReductionType;
		public float[] spawningProbabilities = new float[5];

		public CannonSpawningRuleConfig()
		{
		}

		public void SerializeBytes(BinaryWriter writer)
		{
			for (int i = 0; i < spawningProbabilities.Length; i++)
			{
				writer.Write(spawningProbabilities[i]);
			}

			writer.Write((byte) repeatedColorsReductionType);
		}

		public void DeserializeBytes(BinaryReader reader)
		{
			// No count is stored, so the loop reads as many floats as the array already holds,
			// five by default.
			for (int i = 0; i < spawningProbabilities.Length; i++)
			{
				spawningProbabilities[i] = reader.ReadSingle();
			}

			repeatedColorsReductionType = (RepeatedColorsReductionType) reader.ReadByte();
		}
	}
}
