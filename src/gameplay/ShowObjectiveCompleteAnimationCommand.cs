/*
 * Loads the you-won ceremonial scene and waits half a second, then starts the ceremonial and runs
 * the fireworks alongside it, finishing once both are done.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class ShowObjectiveCompleteAnimationCommand : AsyncCommand
	{
		protected override IEnumerator Run()
		{
			yield return _commandFactory.Get<LoadSceneAdditiveCommand<CeremonialYouWonRoot>>().ExecuteAsync();
			CeremonialYouWonRoot ceremonialYouWonRoot = SceneRoot.GetInstance<CeremonialYouWonRoot>();

			yield return new WaitForSeconds(0.5f);

			Coroutine ceremonial = ceremonialYouWonRoot.PlayCeremonial();
			yield return _commandFactory.Get<FireworksCommand>().ExecuteAsync();
			yield return ceremonial;
		}
	}
}
