/*
 * Asset holding the survival event's shared prefabs and sprites: one level node prefab per stage,
 * the cage and progress indicator prefabs, the opened and closed reward dialog sprites, and a list
 * of animal sprites.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
    public class TimedEventSurvivalGeneralDescriptionConfig : ScriptableObject
    {
        public SurvivalLevelNodeBehavior stage1LevelNodePrefab;
        public SurvivalLevelNodeBehavior stage2LevelNodePrefab;
        public SurvivalEventCageBehaviour cagePrefab;
        public SurvivalEventProgressIndicatorBehaviour progressIndicatorPrefab;

        public Sprite rewardsDialogClosedSprite;
        public Sprite rewardsDialogOpenedSprite;

        public List<Sprite> happyAnimalSprites;
    }
}
