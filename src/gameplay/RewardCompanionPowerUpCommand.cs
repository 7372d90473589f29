/*
 * Plays the celebration for a companion power-up reward: a success sound, then the coroutine
 * yields on a modal power-up animation and a half-second pause before a voice line plays and both
 * companion and cannon characters cheer. The steps run in order because the coroutine yields
 * between them.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class RewardCompanionPowerUpCommand : AsyncCommand
	{
		[Inject] protected CompanionModel _companionModel;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		[Inject] protected ICompanionEngine _companionEngine;
		[Inject] protected ICannonEngine _cannonEngine;
		[Inject] protected GameplayUISignals _gameplayUISignals;

		protected override IEnumerator Run()
		{
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.UI.PURCHASE_SUCCESFULL, true);

			yield return _commandFactory.Get<ShowModalDialogCommand<GameplayVideoAdsPowerupAnimationRoot>>().ExecuteAsync(null, null);

			yield return new WaitForSeconds(0.5f);

			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Voice.RACCOON_CELEBRATION_MEDIUM, true);

			_companionEngine.PlayCharacterAnimation(CompanionCharacterAnimation.Cheer);
			_cannonEngine.PlayCharacterAnimation(CannonCharacterAnimation.Cheer);
		}
	}
}
