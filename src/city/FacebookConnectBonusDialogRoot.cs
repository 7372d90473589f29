/*
 * Modal dialog that offers a coin bonus for connecting to Facebook. On post-construct it wires the
 * close button and the login-complete signal, reports that it was displayed, and fills the
 * Facebook panel and the reward label from the general config. A successful login, the close
 * button and the back button each report an action and then dismiss the dialog. OnDestroy removes
 * the signal listener again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class FacebookConnectBonusDialogRoot : AnimatedModalSceneRoot
	{
		[Inject] protected CommandFactory _commandFactory;
		[Inject] protected IFacebookService _facebookService;
		[Inject] protected FacebookModel _facebookModel;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected ConfigService _configService;

		public Button closeButton;
		public TextMeshProUGUI coinsAmountLabel;
		public FacebookPanel facebookPanel;

		public override void OnPostConstruct()
		{
			closeButton.AddClickListener(HandleCloseButtonClicked);

			// The matching RemoveListener in OnDestroy keeps the service from holding this handler
			// once the dialog is gone.
			_facebookService.LoginCompleteSignal.AddListener(HandleFacebookLogin);

			TrackFacebookPopupAction("pop_up_displayed");

			facebookPanel.Configure(new FacebookUIDataProvider(_facebookService, _facebookModel, _userDataModel, default(FacebookUIScoreData)));
			coinsAmountLabel.text = L.FormatNumber(
				_configService.GetConfig<GeneralConfig>().facebookConnectionBonusConfig.rewardAmount);
		}

		protected override void OnDestroy()
		{
			_facebookService.LoginCompleteSignal.RemoveListener(HandleFacebookLogin);
		}

		private void HandleFacebookLogin()
		{
			// If login completes without ending logged in, the dialog stays open and nothing is
			// reported.
			if(_facebookService.LoginState == LoginState.LoggedIn)
			{
				TrackFacebookPopupAction("pop_up_login_success");

				Dismiss();
			}
		}

		private void HandleCloseButtonClicked()
		{
			CloseDialog();
		}

		protected override bool HandleBackButton()
		{
			CloseDialog();
			return true;
		}

		private void CloseDialog()
		{
			TrackFacebookPopupAction("pop_up_closed");
			
			Dismiss();
		}

		private void TrackFacebookPopupAction(string action)
		{
			// Each tracked action carries the stored Facebook popup show count as a string.
			_commandFactory.Get<TrackFacebookCommand>().Execute(action, LocalHistory.Instance.facebookHistory.showCount.ToString());
		}
	}

}
