/*
 * Marks one tutorial, given by its string id, as completed by passing it to
 * UserProgress.CompleteTutorial.
 */
namespace fenlevio.application
{
	public class CompleteTutorialTransaction : BaseProgressTransaction
	{
		private readonly string _tutorial;

		public CompleteTutorialTransaction( string tutorial )
		{
			_tutorial = tutorial;
		}

		public override void Execute( UserProgress progress )
		{
			progress.CompleteTutorial( _tutorial );
		}
	}
}
