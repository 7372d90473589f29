/*
 * Opens the general map settings dialog as a modal. In its configure callback, it hands the root a
 * Facebook data provider built from the injected services and default score data. Run yields until
 * the dialog command completes.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
	public class ShowMapSettingsCommand : AsyncCommand
	{
		[Inject] protected IFacebookService _facebookService;
		[Inject] protected FacebookModel _facebookModel;
		[Inject] protected UserDataModel _userDataModel;

		protected override IEnumerator Run()
		{
			var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<MapSettingsGeneralDialogRoot, BaseMapSettingsDialogRoot.Action>>();

			yield return dialogCommand.ExecuteAsync(
				root =>
				{
					var provider = new FacebookUIDataProvider(_facebookService, _facebookModel, _userDataModel, default(FacebookUIScoreData));
					root.Configure(provider);
				});
		}
	}
}
