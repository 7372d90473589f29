/*
 * Shows a lives button whose state is recalculated every frame once SetupWithUserInventory has
 * run. A tap dispatches buyButtonPressed only when the player has zero lives or taps are always
 * allowed. The plus icon also needs lives below the configured maximum.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	public class BuyLivesButton : MonoBehaviour
	{
		public Image plusButtonImage;
		public Button buyButton;
		public LivesInfoElement livesInfo;

		public ButtonSignal buyButtonPressed = new ButtonSignal();

		/// <summary>
		/// Before setup both flags are false, so every tap is ignored.
		/// </summary>
		private bool _isOutOfLives;
		private bool _isTapAlwaysAllowed;
		private bool _isSetup;

		private ILivesModelReadonly _livesModel;
		private LivesConfig _livesConfig;

		private void Awake()
		{
			this.buyButton.onClick.AddListener(this.HandleBuyButtonPressed);
		}

		private void Update()
		{
			if (_isSetup)
			{
				this.UpdateButtonState();
			}
		}

		private void HandleBuyButtonPressed()
		{
			if (CanTap())
			{
				this.buyButtonPressed.Dispatch();
			}
		}

		private void UpdateButtonState()
		{
			int lives = this._livesModel.GetLives();
			this._isOutOfLives = lives == 0;
			this.plusButtonImage.gameObject.SetActive(this.CanTap() && (lives < this._livesConfig.GetLivesMax(this._livesModel)));
			// A disabled Button component receives no clicks, and HandleBuyButtonPressed checks
			// CanTap again anyway.
			this.buyButton.enabled = this.CanTap();
		}

		public void SetupWithUserInventory(IUserInventoryReadonly inventory, LivesConfig livesConfig, ITimedEventsService timedEventsService, IDateTimeService dateTimeService, bool isTapAlwaysAllowed)
		{
			this._isTapAlwaysAllowed = isTapAlwaysAllowed;
			this.livesInfo.SetupAndStartUpdateRoutine(inventory, livesConfig, timedEventsService, dateTimeService);
			this._livesModel = inventory.GetLivesModel();
			this._livesConfig = livesConfig;
			this._isSetup = true;
		}

		private bool CanTap()
		{
			return this._isOutOfLives || this._isTapAlwaysAllowed;
		}
	}
}
