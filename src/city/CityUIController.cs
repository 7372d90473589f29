/*
 * Connects the city screen's UI buttons and the Facebook login signal to commands. OnPostConstruct
 * subscribes one handler to each of six signals and pushes this controller as a back button
 * handler, and OnDeconstruct removes the same six listeners and pops it, so the two lists must
 * stay in step. Most handlers start a coroutine on the shared coroutine runner that waits on an
 * async command, which opens a dialog, the wheel or the shop. The world button instead updates
 * badges at once and dispatches the world hub load signal.
 */
using UnityEngine;
using System.Collections;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
	
	public class CityUIController : BaseCommandController, IBackButtonHandler
	{	
		#region injections
		[Inject] 
		protected CitySignals _citySignals;

		[Inject]
		protected ICoroutineRunner _coroutineRunner;

		[Inject]
		protected ApplicationSignals _applicationSignals;

		[Inject]
		protected IFacebookService _facebookService;

		[Inject]
		protected ContextModel _contextModel;

		[Inject]
		protected ModalDialogModel _modalDialogModel;

		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected ConfigService _configService;

		[Inject]
		protected FeatureFlags _featureFlags;
		
		[Inject]
        protected ISoftLoadingScreenEngine _softLoadingScreenEngine;
		#endregion
		
		protected override void OnPostConstruct()
		{	
			_citySignals.fromUI.settingsButtonPressedSignal.AddListener(HandleSettingsButtonPressed);
			_citySignals.fromUI.debugButtonPressedSignal.AddListener(HandleDebugButtonPressed);
			_citySignals.fromUI.worldButtonPressedSignal.AddListener(HandleWorldButtonPressed);
			_citySignals.fromUI.shopButtonPressedSignal.AddListener(HandleShopButtonPressed);
			_facebookService.LoginCompleteSignal.AddListener(HandleFacebookLogin);
			_citySignals.fromUI.adWheelButtonPressedSignal.AddListener(HandleAdWheelButtonPressed);
			
			// Paired with the pop in OnDeconstruct; any listener added above also needs its
			// RemoveListener there, or the handler stays subscribed after this controller is torn
			// down.
			BackButtonHandler.PushBackButtonHandler(this);
		}

		protected override void OnDeconstruct()
		{
			_citySignals.fromUI.settingsButtonPressedSignal.RemoveListener(HandleSettingsButtonPressed);
			_citySignals.fromUI.debugButtonPressedSignal.RemoveListener(HandleDebugButtonPressed);
			_citySignals.fromUI.worldButtonPressedSignal.RemoveListener(HandleWorldButtonPressed);
			_citySignals.fromUI.shopButtonPressedSignal.RemoveListener(HandleShopButtonPressed);
			_facebookService.LoginCompleteSignal.RemoveListener(HandleFacebookLogin);
			_citySignals.fromUI.adWheelButtonPressedSignal.RemoveListener(HandleAdWheelButtonPressed);
			
			BackButtonHandler.PopBackButtonHandler(this);
		}

		
		void HandleSettingsButtonPressed()
		{
			_coroutineRunner.StartRoutine(ShowSettingsRoutine());
		}

		IEnumerator ShowSettingsRoutine()
		{
			yield return _commandFactory.Get<ShowMapSettingsCommand>().ExecuteAsync();
		}

		private void HandleFacebookLogin()
		{
			// The bonus check runs only when the current context is valid and the login state is
			// LoggedIn; the false argument is passed to the availability command as given.
			if (_contextModel.IsCurrentContextValid() && _facebookService.LoginState == LoginState.LoggedIn)
			{
				bool showFBRewards = _commandFactory.Get<IsFacebookConnectBonusAvailableCommand>().Execute(false);

				if (showFBRewards)
				{
					_coroutineRunner.StartRoutine(ShowFacebookRewardsDialog());
				}
			}
		}

		IEnumerator ShowFacebookRewardsDialog()
		{
			yield return _commandFactory.Get<ShowModalDialogCommand<FacebookConnectRewardsDialogRoot>>().ExecuteAsync();
		}

		void HandleDebugButtonPressed()
		{
			_coroutineRunner.StartRoutine(ShowDebugOptions());
		}

		IEnumerator ShowDebugOptions()
		{
			yield return _commandFactory.Get<ShowModalDialogCommand<fenlevio.application.DebugOptionsRoot>>().ExecuteAsync();
		}

		void HandleWorldButtonPressed()
		{
			// Badge last-seen data is updated before the world hub load is dispatched; the start
			// parameter is built with type None and -1 as given.
			_commandFactory.Get<UpdateCityBadgesLastSeenCommand>().Execute();

			_applicationSignals.loadWorldHubSignal.Dispatch(new WorldHubStartParameter(WorldHubStartParameter.Type.None, -1));
		}

		void HandleAdWheelButtonPressed()
		{
			_coroutineRunner.StartRoutine(ShowAdWheel());
		}

		IEnumerator ShowAdWheel()
		{
			yield return _commandFactory.Get<OpenWheelDialogRootCommand>().ExecuteAsync(WheelDialogRoot.WheelType.None);
		}

		public void OnBackButton()
		{
			_coroutineRunner.StartRoutine(QuitDialogRoutine());
		}

		private IEnumerator QuitDialogRoutine()
		{
			// The typed dialog command stores the player's choice in UserAction, so this same
			// instance must be read after the yield completes.
			var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<QuitDialogRoot, QuitDialogRoot.UserAction>>();
			yield return dialogCommand.ExecuteAsync();

			var action = dialogCommand.UserAction;
			// Any choice other than Quit only closes the dialog, and no further action follows.
			if (action == QuitDialogRoot.UserAction.Quit)
			{
				_commandFactory.Get<QuitGameCommand>().Execute();
			}
		}
		
		public void HandleShopButtonPressed()
		{
			_coroutineRunner.StartRoutine(ShowShopRoutine());
		}

		private IEnumerator ShowShopRoutine()
		{
			// Special-offer checking is turned off for this entry point, and the tracking data
			// tags the purchase flow with its two source strings.
			const bool checkForSpecialOffers = false;
			
			var hardCurrencyFlowTrackingData = new HardCurrencyFlowTrackingData("shop", "city_shop_button");
			var flowTrackingData = new PaymentFlowTrackingData(hardCurrencyFlowTrackingData, checkForSpecialOffers);

			yield return _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(flowTrackingData, false);
			
			// Runs only after the shop command's coroutine has finished, so the shop button is
			// refreshed with any state the shop changed.
			_citySignals.toUI.updateShopButtonSignal.Dispatch();
		}
	}
}
