/*
 * Holds sprite assets for a treasure hunt timed event, as Unity ScriptableObject assets; the theme
 * config stores closed and opened reward box sprites for three levels.
 */
namespace fenlevio.application {
using UnityEngine;

public class TimedEventTreasureHuntDescriptionConfig : ScriptableObject {
}

public class TimedEventTreasureHuntThemeDescriptionConfig : ScriptableObject {
    public Sprite rewardBoxLevel1Closed;
    public Sprite rewardBoxLevel1Opened;
    public Sprite rewardBoxLevel2Closed;
    public Sprite rewardBoxLevel2Opened;
    public Sprite rewardBoxLevel3Closed;
    public Sprite rewardBoxLevel3Opened;
}
}
