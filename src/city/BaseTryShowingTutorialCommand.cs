/*
 * Base class for asynchronous commands that play a city tutorial. Subclasses pass a tutorial id
 * and command to TutorialRoutine, which unlocks the command's features, waits for it to finish,
 * records completion and updates the shared running flags on CityTutorialsModel. CI_SkipTutorials
 * completes tutorials listed in the debug ignore list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using fenlevio.application;
using fenlevio.foundation;
using Debug = System.Diagnostics.Debug;
using Conditional = System.Diagnostics.ConditionalAttribute;

namespace fenlevio.city
{
public abstract class BaseTryShowingTutorialCommand : BaseAsyncCommand {
	[Inject]
	protected CityTutorialsModel _tutorialsModel;

	public class TutorialRoutineData {
		public string tutorialId;
		public BaseTutorialCommand tutorialCommand;
	}

	protected BaseTryShowingTutorialCommand () { }

	public bool DidShowTutorial { get; protected set; }

	protected IEnumerator TutorialRoutine (TutorialRoutineData data) {
		var tutorialId = data.tutorialId;
		var tutorialCommand = data.tutorialCommand;

		SBDebug.AddBreadcrumb("Starting tutorial: " + tutorialId);
		// The flag is raised before any feature unlock runs, so the model reports a running
		// tutorial for the whole routine, unlocks included.
		_tutorialsModel.isTutorialRunning = true;

		foreach (var feature in tutorialCommand.FeatureUnlocks) {
			_commandFactory.Get<UnlockFeatureCommand>().Execute(feature);
		}

		// The coroutine waits here until the tutorial command's asynchronous work finishes.
		// Completion is recorded only after that.
		yield return tutorialCommand.ExecuteAsync();

		_commandFactory.Get<CompleteTutorialCommand>().Execute(tutorialId);
		_tutorialsModel.isTutorialRunning = false;
		// wasATutorialRunning is set but never cleared here, so it stays true after the first
		// completed tutorial.
		_tutorialsModel.wasATutorialRunning = true;

		SBDebug.AddBreadcrumb("Completed tutorial: " + tutorialId);
	}

	/// <summary>
	/// Calls to this method are compiled only when the conditional symbol is defined. Matching
	/// tutorials are completed together with their features.
	/// </summary>
	[Conditional("SPIRIT_BUBBLES_CI")]
	protected void CI_SkipTutorials(List<BaseCityTutorial> tutorials) {
		foreach (var tutorial in tutorials) {
			if (DebugOptions.Instance.tutorialsToIgnore.Contains(tutorial.tutorialId)) {
				_commandFactory.Get<CompleteCityTutorialWithFeaturesCommand>().Execute(tutorial);
			}
		}
	}
}
}
