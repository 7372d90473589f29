/*
 * One row of a resource list: an icon and an amount label, with an optional doubled label, a glow
 * and objects toggled by a missing state. Awake records the label's normal colour and material so
 * that UpdateIsMissing can restore them. The Update methods set the icon and text. SetInitialValue
 * stores the base amount that Multiply scales and then shows in doubleLabel instead of label.
 * Every optional component is null-checked before use, except the two arrays of objects.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.city;
using fenlevio.gameplay;

namespace fenlevio.application
{
	public class ResourceListElement : MonoBehaviour, IMultipliableItem
	{
		#region Components
		[Header("Required fields")]

		public Image image;

		public TextMeshProUGUI label;

		[Header("Optional for double resources")]

		public TextMeshProUGUI doubleLabel;

		public ParticleSystem doubledGlowParticle;

		[Header("Optional for animations")]

		public CanvasGroup canvasGroup;

		[Header("Optional for missing resources")]
		public Color missingColor;

		public Material missingMaterial;

		public GameObject[] showIfMissingElements;

		public GameObject[] showIfNotMissingElements;
		#endregion

		/// <summary>
		/// Base amount that Multiply scales; set by SetInitialValue and UpdateWithCoins but not by
		/// UpdateWithBoosts.
		/// </summary>
		int _initialValue;

		Color _normalColor;
		Material _normalMaterial;

		/// <summary>
		/// Product of every factor passed to Multiply, starting at 1: Multiply(2) called twice
		/// gives 4.
		/// </summary>
		int _currentMultiplicationFactor = 1;
		public Resource.Type ResourceType { get; private set; }

		/// <summary>
		/// Captures the label's look before any missing state can change it, and starts with the
		/// doubled label hidden.
		/// </summary>
		void Awake()
		{
			if(label != null) {
				_normalColor = label.color;
				_normalMaterial = label.fontSharedMaterial;
			}

			if(doubleLabel != null) {
				doubleLabel.enabled = false;
			}
		}

		public void UpdateWithResource(int amount, ResourceDescriptionConfigEntry description, bool isMissing = false)
		{
			// ResourceType is only set here, so rows filled with coins or boosts keep their
			// previous value.
			ResourceType = description.type;

			if(image != null) {
				image.sprite = description.icon;
			}
			if(label != null) {
				// Besides showing the amount, this re-enables label and hides doubleLabel, undoing
				// an earlier Multiply display.
				SetInitialValue(amount);
			}

			UpdateIsMissing(isMissing);
		}

		public void UpdateWithCoins(int amount, Sprite icon, bool isMissing = false)
		{
			if(image != null) {
				image.sprite = icon;
			}

			// The doubled text is written in advance, but doubleLabel keeps whatever enabled state
			// it has.
			_initialValue = amount;
			if(label != null) {
				label.text = L.FormatNumber(amount);

				if(doubleLabel != null) {
					doubleLabel.text = L.FormatNumber(amount * 2);
				}
			}

			UpdateIsMissing(isMissing);
		}

		void UpdateIsMissing(bool isMissing)
		{
			if(label != null) {
				label.color = isMissing ? missingColor : _normalColor;
				if(missingMaterial != null) {
					// The material is swapped only when a missing material is assigned; otherwise
					// only the colour changes.
					label.fontSharedMaterial = isMissing ? missingMaterial : _normalMaterial;
				}
			}
			// Objects in the first array are active only in the missing state, and those in the
			// second only outside it.
			foreach(var missingElement in showIfMissingElements) {
				missingElement.SetActive(isMissing);
			}
			foreach(var notMissingElement in showIfNotMissingElements) {
				notMissingElement.SetActive(!isMissing);
			}
		}

		/// <summary>
		/// Leaves the missing state and _initialValue untouched.
		/// </summary>
		public void UpdateWithBoosts(int amount, BoostDescriptionConfigEntry description)
		{
			if(image != null) {
				image.sprite = description.icon;
			}
			if(label != null) {
				label.text = L.FormatNumber(amount);
			}
		}

		public void SetInitialValue(int value)
		{
			_initialValue = value;
			if(label) {
				label.enabled = true;
				label.text = L.FormatNumber(_initialValue);
			}
			if(doubleLabel) {
				doubleLabel.enabled = false;
			}
		}

		/// <summary>
		/// With an initial value of 150, Multiply(2) hides label and shows 300 in doubleLabel.
		/// </summary>
		public void Multiply(int factor)
		{
			_currentMultiplicationFactor *= factor;
			if(label) {
				label.enabled = false;
			}
			if(doubleLabel) {
				doubleLabel.enabled = true;
				doubleLabel.text = L.FormatNumber(_initialValue * _currentMultiplicationFactor);
			}
			if(doubledGlowParticle) {
				doubledGlowParticle.Play();
			}
		}
	}
}
