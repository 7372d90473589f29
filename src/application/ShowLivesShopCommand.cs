/*
 * Shows the lives dialog as a coroutine after refreshing the out-of-lives crosslink. Afterwards it
 * shows a crosslink interstitial when the player cancelled and still has no lives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class ShowLivesShopCommand : BaseAsyncCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;

		public Coroutine ExecuteAsync(bool inGameplay, string flowForTracking, TierPath locationInCity = default(TierPath))
		{
			return StartCoroutine(Run(inGameplay, flowForTracking, locationInCity));
		}

		private IEnumerator Run(bool inGameplay, string flowForTracking, TierPath locationInCity)
		{
			// Refresh the native crosslink before opening the buy lives dialog
			_commandFactory.Get<RefreshNativeCrosslinkCommand>().Execute(NativeCrosslinkType.OutOfLives);

			// Prefixes the tracking flow: a null or empty flow gives lives, and map gives
			// lives_map.
			string prefixedFlow = "lives";
			if (!string.IsNullOrEmpty(flowForTracking)) {
				prefixedFlow = "lives_" + flowForTracking;
			}

			var showModalCommand = _commandFactory.Get<ShowModalDialogCommand<LivesDialogRoot, LivesDialogRoot.Result>>();
			yield return showModalCommand.ExecuteAsync(
				beforeShowCallback: (root) =>
				{
					root.Configure(inGameplay, prefixedFlow, locationInCity);
				}
			);
			var actionType = showModalCommand.UserAction;

			// Lives are read after the dialog closes, so lives gained inside it prevent the
			// interstitial.
			bool hasLives = _userDataModel.GetInventory().GetLivesModel().GetLives() > 0;

			if (actionType == LivesDialogRoot.Result.Cancel && !hasLives)
			{
				yield return _commandFactory.Get<ShowNativeCrosslinkOutOfLivesInterstitialCommand>().ExecuteAsync();
			}
		}
	}
}
