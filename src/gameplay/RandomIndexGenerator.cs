/*
 * Picks an index at random, weighted by the given probabilities, but only among positions whose
 * mask entry is true.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay
{
	public static class RandomIndexGenerator
	{
		private const int NUMBER_OF_PROBABILITIES_WE_USUALLY_USE = 5;

		public static int GetIndex(float[] probabilities, bool[] mask)
		{
			if (probabilities == null || mask == null) throw new UnityException("Neither mask nor probabilities should be null");
			if (probabilities.Length != mask.Length) throw new UnityException("Probabilties and mask lengths should match");

			int choice = -1;

			// The permitted indices and their weights stay in step, so position i in one list
			// matches position i in the other.
			var permittedIndices = new List<int>(NUMBER_OF_PROBABILITIES_WE_USUALLY_USE);
			var unevenedProbabilities = new List<float>(NUMBER_OF_PROBABILITIES_WE_USUALLY_USE);

			for (int i = 0; i < mask.Length; i++)
			{
				if (mask[i])
				{
					permittedIndices.Add(i);
					unevenedProbabilities.Add(probabilities[i]);
				}
			}

			float sumOfProbabilities = 0.0f;
			for (int i = 0; i < unevenedProbabilities.Count; i++)
			{
				sumOfProbabilities += unevenedProbabilities[i];
			}

			/* Pick a random element, if all probabilities contain 0 */
			if (sumOfProbabilities == 0.0f)
			{
				// An all-false mask also lands here, because its sum is zero.
				if (permittedIndices.Count == 0)
				{
					throw new UnityException("No indexes to choose from when generating a random index");
				}
				int randomIndex = Random.Range(0, permittedIndices.Count);
				choice = permittedIndices[randomIndex];
			}
			else
			{
				// Weights are scaled to sum to one: probabilities 2, 0, 1 with mask true, true,
				// false keep 2 and 0, which become 1 and 0, so every random value picks index 0.
				for (int i = 0; i < unevenedProbabilities.Count; i++)
				{
					unevenedProbabilities[i] = unevenedProbabilities[i] / sumOfProbabilities;
				}
				float random = Random.value;

				float currentInterval = 0.0f;
				for (int i = 0; i < unevenedProbabilities.Count; i++)
				{
					currentInterval += unevenedProbabilities[i];
					if (random <= currentInterval)
					{
						choice = permittedIndices[i];
						break;
					}
					/* Last element without random element or rounding options to choose from.  */
					if (i == (unevenedProbabilities.Count - 1))
					{
						choice = permittedIndices[i];
					}
				}
			}

			return choice;
		}
	}
}
