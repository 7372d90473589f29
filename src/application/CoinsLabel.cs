using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	/// <summary>
	/// Coin balance label that follows the inventory every frame unless frozen or counting.
	/// </summary>
	public class CoinsLabel : MonoBehaviour
	{
		private TextMeshProUGUI _label;

		private IUserInventoryReadonly _inventory;

		private Coroutine _updateCoroutine;

		/// <summary>
		/// Starts at -1 so the first update always writes the label, even for a balance of 0.
		/// </summary>
		private int _coinsDisplayed = -1;

		private bool _isCounting;

		private void Awake()
		{
			_label = GetComponent<TextMeshProUGUI>();
		}

		private void UpdateCoinsInternal(int coins)
		{
			// Writes the text only when the value changed, so the same amount is not formatted
			// again every frame.
			if (coins != _coinsDisplayed)
			{
	            _label.text = L.FormatNumber(coins);
				_coinsDisplayed = coins;
			}
		}

		public void SetupWithUserInventory(IUserInventoryReadonly inventory)
		{
			_inventory = inventory;
			// Starts polling without stopping an earlier routine; a second setup call leaves two
			// routines running.
			_updateCoroutine = StartCoroutine(UpdateCoinsRoutine());
		}

		private IEnumerator UpdateCoinsRoutine()
		{
			while (true)
			{
				this.UpdateCoinsInternal(_inventory.GetCoins());
				yield return null;
			}
		}

		private void StopUpdateCoroutine()
		{
			if (_updateCoroutine != null)
			{
				StopCoroutine(_updateCoroutine);
				_updateCoroutine = null;
			}
		}

		private void StartUpdateCoroutine()
		{
			StopUpdateCoroutine();
			_updateCoroutine = StartCoroutine(UpdateCoinsRoutine());
		}

		/// <summary>
		/// Count up the coin amount, mimic the flow animation
		/// </summary>
		/// <param name="amount">The amount of coins added.</param>
		/// <param name="duration">The duration not including the waiting for the flow animation delay.</param>
		public Coroutine CountUpCoins(int amount, float duration)
		{
			return StartCoroutine(CountCoinsRoutine(amount, duration));
		}

		/// <summary>
		/// Count down the coin amount, mimic the sink animation
		/// </summary>
		/// <param name="amount">The amount of coins spend.</param>
		/// <param name="duration">The duration not including the waiting for the sink animation delay.</param>
		public Coroutine CountDownCoins(int amount, float duration)
		{
			return StartCoroutine(CountCoinsRoutine(-amount, duration));
		}

		/// <summary>
		/// The inventory already holds the new total; the label shows it offset by the remaining
		/// delta, shrinking to 0.
		/// </summary>
		private IEnumerator CountCoinsRoutine(int amountDelta, float duration)
		{
			// Polling is stopped so it does not overwrite the counting values, and it restarts
			// when counting ends.
			this.StopUpdateCoroutine();

			if (_isCounting)
			{
				SBDebug.LogWarning("Already counting up coins");
			}

			_isCounting = true;
			float delta = 0;
			while (delta < duration)
			{
				delta += Time.unscaledDeltaTime;
				float t = Mathf.Clamp01(delta / duration);
				int actualCoins = _inventory.GetCoins();
				// Example: 500 coins after gaining 100, at t = 0.25, shows 500 - 75 = 425.
				int displayedCoins = actualCoins - Mathf.RoundToInt(Mathf.Lerp(amountDelta, 0, t));

				this.UpdateCoinsInternal(displayedCoins);

				yield return null;
			}

			_isCounting = false;
			StartUpdateCoroutine();
		}

		public void FreezeDisplayLabel()
		{
			StopUpdateCoroutine();
		}

		/// <summary>
		/// Does nothing while counting, because the count routine restarts polling itself when it
		/// finishes.
		/// </summary>
		public void UnfreezeDisplayLabel()
		{
			if (!_isCounting)
			{
				StartUpdateCoroutine();
			}
		}

		/// <summary>
		/// Writes the current balance once, even while frozen.
		/// </summary>
		public void ForceRefreshDisplayLabel()
		{
			UpdateCoinsInternal(_inventory.GetCoins());
		}
	}
}
