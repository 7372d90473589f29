/*
 * Enums and interfaces for quest results, fetch filters and quest or milestone states, plus a
 * read-only quest view that links to one milestone. QuestFetchFlags values are powers of two, so
 * they combine with bitwise OR, and All (-1) sets every bit. The filter has CompletedNotClaimed
 * and EndingSoon, which QuestState does not.
 */
using System;

namespace GooglePlayGames.BasicApi.Quests
{
  public enum QuestAcceptStatus
  {
    Success = 0,
    BadInput = 1,
    InternalError = 2,
    NotAuthorized = 3,
    Timeout = 4,
    QuestNoLongerAvailable = 5,
    QuestNotStarted = 6
  }

  public enum QuestClaimMilestoneStatus
  {
    Success = 0,
    BadInput = 1,
    InternalError = 2,
    NotAuthorized = 3,
    Timeout = 4,
    MilestoneAlreadyClaimed = 5,
    MilestoneClaimFailed = 6
  }

  [Flags]
  public enum QuestFetchFlags
  {
    Upcoming = 1,
    Open = 2,
    Accepted = 4,
    Completed = 8,
    CompletedNotClaimed = 16,
    Expired = 32,
    EndingSoon = 64,
    Failed = 128,
    /// <summary>
    /// -1 has every bit set, so it matches any combination of the flags above.
    /// </summary>
    All = -1
  }

  public enum QuestState
  {
    Upcoming = 1,
    Open = 2,
    Accepted = 3,
    Completed = 4,
    Expired = 5,
    Failed = 6
  }

  public enum MilestoneState
  {
    NotStarted = 1,
    NotCompleted = 2,
    CompletedNotClaimed = 3,
    Claimed = 4
  }

  public enum QuestUiResult
  {
    UserRequestsQuestAcceptance = 0,
    UserRequestsMilestoneClaiming = 1,

    BadInput = 2,
    InternalError = 3,
    UserCanceled = 4,
    NotAuthorized = 5,
    VersionUpdateRequired = 6,
    Timeout = 7,
    UiBusy = 8
  }

  public interface IQuest
  {
    string Id { get; }

    string Name { get; }

    string Description { get; }

    string BannerUrl { get; }

    string IconUrl { get; }

    DateTime StartTime { get; }

    DateTime ExpirationTime { get; }

    /// <summary>
    /// Nullable, unlike StartTime and ExpirationTime.
    /// </summary>
    DateTime? AcceptedTime { get; }

    IQuestMilestone Milestone { get; }

    QuestState State { get; }
  }
}
