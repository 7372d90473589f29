/*
 * Shows a piggy bank amount that can be multiplied repeatedly, swapping the plain label for the
 * doubled label and playing a glow.
 */
using TMPro;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class GameplayResultPiggyBankItem : MonoBehaviour, IMultipliableItem
	{
		public TextMeshProUGUI label;
		public TextMeshProUGUI doubleLabel;
		public ParticleSystem doubledGlowParticle;
		int _initialValue;
		/// <summary>
		/// Factors accumulate across calls, so Multiply(2) twice on an initial 50 shows 200.
		/// </summary>
		int _currentMultiplicationFactor = 1;

		public void SetInitialValue(int value)
		{
			_initialValue = value;
			label.enabled = true;
			doubleLabel.enabled = false;
			label.text = L.FormatNumber(_initialValue);
		}
		
		public void Multiply(int factor)
		{
			_currentMultiplicationFactor *= factor;
			label.enabled = false;
			doubleLabel.enabled = true;
			doubleLabel.text = L.FormatNumber(_initialValue * _currentMultiplicationFactor);
			doubledGlowParticle.Play(true);
		}
	}
}
