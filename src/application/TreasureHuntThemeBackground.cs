/*
 * Themed background for a treasure hunt event. It configures the level nodes from the event's
 * progress and reward config, places a start button on the current node, and drives the completion
 * fireworks. These range from a steady idle effect to a scheduled burst, and the burst's sequences
 * are tracked so they can be stopped before dismissal.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.application {
    public class TreasureHuntThemeBackground : MonoBehaviour {
        public readonly Signal startButtonPressedSignal = new Signal();

        public List<TreasureHuntLevelNodeBehaviour> levelNodes;
        public Button activeLevelNodeButton;

        public ParticleSystem idleFireworks;
        public ParticleSystem levelNodeFountainFirework;
        public ParticleSystem lowSkyFirework;
        public ParticleSystem midSkyFirework;
        public ParticleSystem highSkyFirework;
        public ParticleSystem highSkyFireworkSparkles;
        public ParticleSystem mountainFountainsFirework;

        private readonly List<Sequence> _activeFireworkSequences = new List<Sequence>();

        public void ConfigureWithTimedEvent(TimedEvent timedEvent,
            CalculateAvailableRewardItemCommand availableRewardItemCalculator,
            RewardItemDescriptionConfig rewardItemDescriptionConfig,
            Dictionary<string, HatIconDescriptionConfig> hatIconDescriptionConfigs) {
            // A LabelFontsLocalizer component is added to this object at runtime.
            gameObject.AddComponent<LabelFontsLocalizer>();

            idleFireworks.gameObject.SetActive(false);

            ITreasureHuntProgressReadonly progress = timedEvent.progress.GetTreasureHuntProgress();

            TreasureHuntTimedEventConfig treasureHuntConfig = timedEvent.config.treasureHuntConfig;

            bool isActiveButtonAssigned = false;
            // Only indices present in both the config and the scene's node list are configured.
            // Surplus config entries are skipped, and surplus scene nodes are left untouched.
            for (int nodeIndex = 0; nodeIndex < treasureHuntConfig.levelNodes.Count; nodeIndex++) {
                TimedEventLevelNode levelNodeConfig = treasureHuntConfig.levelNodes[nodeIndex];

                if (levelNodes.Count > nodeIndex) {
                    TreasureHuntLevelNodeBehaviour nodeBehaviour = levelNodes[nodeIndex];

                    TreasureHuntLevelNodeBehaviour.State nodeState = TreasureHuntLevelNodeBehaviour.State.Locked;
                    // Node state follows the number of levels beaten. With 2 beaten, nodes 0 and 1
                    // are Completed, node 2 is Current and gets the start button, and later nodes
                    // stay Locked. When every node is beaten, no node is Current, so the button is
                    // neither moved nor wired here.
                    if (nodeIndex == progress.GetNumLevelsBeaten()) {
                        // This is the level that we should start next.
                        nodeState = TreasureHuntLevelNodeBehaviour.State.Current;

                        // Place the active button on top of this node.
                        activeLevelNodeButton.transform.position = nodeBehaviour.transform.position;
                        activeLevelNodeButton.AddClickListener(HandleActiveLevelNodeButton);
                    } else if (nodeIndex < progress.GetNumLevelsBeaten()) {
                        // This node has been beaten already.
                        nodeState = TreasureHuntLevelNodeBehaviour.State.Completed;
                    }

                    // Assemble rewards for this node.
                    TimedEventRewards timedEventRewards = treasureHuntConfig.allRewards.Find((TimedEventRewards r) => r.id == levelNodeConfig.rewardId);

                    // Rewards are found by the node's reward id, and without a match the node gets
                    // null rewards and cannot be highlighted. Otherwise, the first node that is
                    // not Completed and has a reward entry is highlighted. That can be a Locked
                    // node when the Current one has no entry: with 2 beaten and no entry for node
                    // 2, node 3 is highlighted.
                    List<RewardItemConfig> rewards = null;
                    bool shouldHighlight = false;
                    if (timedEventRewards != null) {
                        rewards = availableRewardItemCalculator.Execute(timedEventRewards.rewards);

                        // Highlight the first incomplete level with rewards to claim.
                        if (!isActiveButtonAssigned && nodeState != TreasureHuntLevelNodeBehaviour.State.Completed) {
                            shouldHighlight = true;
                            isActiveButtonAssigned = true;
                        }
                    }

                    nodeBehaviour.Configure(nodeState,
                        rewards,
                        rewardItemDescriptionConfig,
                        hatIconDescriptionConfigs,
                        shouldHighlight);
                }
            }
        }

        public void ShowEventCompleteCelebration() {
            idleFireworks.gameObject.SetActive(true);
        }

        public void BoostEventCompleteCelebration() {
            // The sequence is recorded so PrepareForDismiss can kill it, and it removes itself
            // from the list when it completes.
            Sequence sequence = TweenFactory.UISequence();
            _activeFireworkSequences.Add(sequence);

            for (int levelNodeIndex = 0; levelNodeIndex < levelNodes.Count; levelNodeIndex++) {
                TreasureHuntLevelNodeBehaviour levelNode = levelNodes[levelNodeIndex];
                // levelNode is declared inside the loop, so each callback plays at its own node.
                // The single fountain system is moved and replayed at 0.15 steps, so with 5 nodes
                // it fires at 0, 0.15, 0.3, 0.45 and 0.6.
                sequence.InsertCallback(0.15f * levelNodeIndex, () => PlayLevelNodeFountain(levelNode));
            }

            // Next wave.
            sequence.InsertCallback(0.9f, () => {
                // The sky waves follow the fountains at 0.9 for the low one, 1.5 for the mid and
                // mountain fountains together, 1.9 for the high one and 4.3 for the sparkles, all
                // measured from the start of the sequence.
                lowSkyFirework.Play(true);
            });

            // Next wave.
            sequence.InsertCallback(1.5f, () => {
                midSkyFirework.Play(true);
            });

            // Next wave.
            sequence.InsertCallback(1.5f, () => {
                mountainFountainsFirework.Play(true);
            });

            // Next wave.
            sequence.InsertCallback(1.9f, () => {
                highSkyFirework.Play(true);
            });

            // Next wave.
            sequence.InsertCallback(4.3f, () => {
                highSkyFireworkSparkles.Play(true);
            });

            sequence.OnComplete(() => _activeFireworkSequences.Remove(sequence));
        }

        /// <summary>
        /// Deactivating the source objects hides their particles. Kill(false) stops each tracked
        /// sequence without completing it, so pending callbacks never play a firework again and
        /// OnComplete does not fire, which leaves the list untouched while it is iterated.
        /// </summary>
        public void PrepareForDismiss() {
            // Deactivate firework sources.
            idleFireworks.gameObject.SetActive(false);
            levelNodeFountainFirework.gameObject.SetActive(false);
            lowSkyFirework.gameObject.SetActive(false);
            midSkyFirework.gameObject.SetActive(false);
            highSkyFirework.gameObject.SetActive(false);
            highSkyFireworkSparkles.gameObject.SetActive(false);
            mountainFountainsFirework.gameObject.SetActive(false);

            // Kill active firework sequences.
            foreach (Sequence sequence in _activeFireworkSequences) {
                sequence.Kill(false);
            }
        }

        private void PlayLevelNodeFountain(TreasureHuntLevelNodeBehaviour levelNode) {
            // The shared fountain system is moved before Play, so each burst appears at that node.
            levelNodeFountainFirework.transform.position = levelNode.transform.position;
            levelNodeFountainFirework.Play(true);
        }

        /// <summary>
        /// Wired only to the button on the Current node in ConfigureWithTimedEvent.
        /// </summary>
        private void HandleActiveLevelNodeButton() {
            startButtonPressedSignal.Dispatch();
        }
    }
}
