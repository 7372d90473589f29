/*
 * Records a revealed monument as the last revealed one in progress. It does so only when the
 * monument is valid and lies further along the main branch than the one already stored.
 */
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class UpdateLastRevealedMonumentCommand : BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;


		public UpdateLastRevealedMonumentCommand()
		{
		}


		public void Execute(NodePath revealedMonument)
		{
			NodePath lastRevealedMonument = _commandFactory.Get<GetLastRevealedMonumentCommand>().Execute();
			if (revealedMonument.IsValid() && revealedMonument.IsFurtherOnMainBranch(lastRevealedMonument)) {
				_userDataModel.ModifyProgress(new SetLastRevealedMonumentTransaction(revealedMonument));
			}
		}
	}
}
