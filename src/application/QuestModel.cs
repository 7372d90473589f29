/*
 * Holds one injectable flag recording whether the app-start quest dialog was shown.
 */
namespace fenlevio.application {
    public class QuestModel : IInjectable {
        public bool hasShownAppStartQuestDialog;
    }
}
