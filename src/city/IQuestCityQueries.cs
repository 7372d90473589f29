/*
 * City-side quest queries layered on IQuestQueries: strategy lookup by quest type and subtype,
 * trigger and playability checks, claimable quest and jackpot checks, the path for a show-me
 * action, and flags for whether any quests exist or are unseen.
 */
using fenlevio.application;
using fenlevio.foundation;
using QuestType = fenlevio.application.QuestType;

namespace fenlevio.city
{
    public interface IQuestCityQueries : IQuestQueries, IInjectable
    {
        QuestStrategyBase GetStrategy(QuestType questType, string subType);

        bool CanTrigger(Quest quest);

        bool IsActiveQuestPlayableInCity(SingleQuestProgress questProgress);

        bool HasClaimableQuestsOrJackpot();

        bool IsJackpotClaimable();

        bool HasClaimableQuests();

        SingleQuestProgress GetClaimableQuest();

        QuestProgressDialogRoot.Result GetShowMePath(Quest quest);

        bool HasQuests();

        bool HasUnseenQuests();
    }
}
