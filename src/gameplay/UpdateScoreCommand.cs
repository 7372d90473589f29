/*
 * Turns a batch of exploded or dropped grid nodes into score. For a non-empty batch, it flags
 * chain-continuing explosions, prices each node by reason, chain rewards and combo multiplier,
 * sums the nodes holding a bubble and rounds the sum to a multiple of 10. It then adds the result
 * to the score, updates the UI unless display is suppressed, and queues good-shot and score
 * effects. While objectives are incomplete, a large enough gain makes the cannon and companion
 * characters cheer with a voice line.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class UpdateScoreCommand : BaseNoAllocCommand
    {
        /// <summary>
        /// A gain above 400 triggers a medium cheer and one above 600 a strong cheer; both
        /// comparisons are strict.
        /// </summary>
        private const int RACCOON_MEDIUM_CHEER_SCORE_TRESHOLD = 400;
        private const int RACCOON_STRONG_CHEER_SCORE_TRESHOLD = 600;

        [Inject]
        protected ObjectivesModel _objectivesModel;
        [Inject]
        protected ScoreModel _scoreModel;
        [Inject]
        protected ICannonEngine _cannonEngine;
        [Inject]
        protected ICompanionEngine _companionEngine;
        [Inject]
        protected LevelModel _levelModel;
        [Inject]
        protected GameplayUISignals _gameplayUISignals;
        [Inject]
        protected GoodShotsEffectsModel _goodShotsEffectsModel;

        public void Execute(List<GridNodeData> gridNodes, ScoreEarningReason scoreEarningReason, GridNodesExplosionReason explosionReason = GridNodesExplosionReason.None)
        {
            if (gridNodes.Count > 0)
            {
                UpdateExplosionsHistory(scoreEarningReason, explosionReason);

                int scorePerNode = GetScorePerNode(scoreEarningReason, gridNodes);
                int scoreEarned = CalculateScoreEarned(gridNodes, scorePerNode);

                if (scoreEarned > 0)
                {
                    _scoreModel.score += scoreEarned;
                    if (!_levelModel.gameplayParameters.suppressScoreDisplay)
                    {
                        _gameplayUISignals.toUI.updateScore.Dispatch(_scoreModel.score);
                    }
                    CheckForBouncyShotEffect(gridNodes, explosionReason);
                    CheckForScoreEffect(scoreEarned, scoreEarningReason, explosionReason, gridNodes);
                }

                // Cheering is skipped once objectives are complete.
                if (!_objectivesModel.IsComplete)
                {
                    TriggerCharactersCheering(scoreEarned);
                }
            }
        }

        /// <summary>
        /// Only explosions whose reason continues a chain set the flag. UpdateScoreOnShotCommand
        /// reads the flag on the next shot to advance or reset the chain, then clears it.
        /// </summary>
        private void UpdateExplosionsHistory(ScoreEarningReason reason, GridNodesExplosionReason explosionReason)
        {
            if (reason == ScoreEarningReason.Explosion && GridNodesExplosionReasonHelper.IsChainContinuingReason(explosionReason))
            {
                _scoreModel.didLastShotCauseExplosions = true;
            }
        }

        /// <summary>
        /// A lone firework bubble earns the fixed firework reward with no combo multiplier. Other
        /// explosions and drops use the chain reward times the combo multiplier, truncated to int:
        /// 20 * 1.5 gives 30. Any other reason throws.
        /// </summary>
        private int GetScorePerNode(ScoreEarningReason reason, List<GridNodeData> gridNodes)
        {
            if (reason == ScoreEarningReason.Explosion)
            {
                bool culpritIsFireworkBubble = gridNodes.Count == 1 && gridNodes[0].BubbleData != null && gridNodes[0].BubbleData.isFireworkBubble;
                if (culpritIsFireworkBubble)
                {
                    return _scoreModel.FireworkRewards.fireworkExplodedBubbleScore;
                }
                else
                {
                    return (int)(_scoreModel.CurrentChainRewards.bubbleExplodedScore * _scoreModel.CurrentComboMultiplier);
                }
            }
            else if (reason == ScoreEarningReason.Drop)
            {
                return (int)(_scoreModel.CurrentChainRewards.bubbleDroppedScore * _scoreModel.CurrentComboMultiplier);
            }
            else
            {
                throw new UnityException("Unknown explosion reason: " + reason);
            }
        }

        /// <summary>
        /// Nodes without a bubble add nothing, so 5 nodes with 3 bubbles at 30 each sum to 90
        /// before rounding.
        /// </summary>
        private static int CalculateScoreEarned(List<GridNodeData> gridNodes, int scorePerNode)
        {
            int scorePreMultiplier = 0;
            foreach (var gridNode in gridNodes)
            {
                if (gridNode.BubbleData != null)
                {
                    scorePreMultiplier += scorePerNode;
                }
            }

            return RoundScoreToNiceValue(scorePreMultiplier);
        }

        /// <summary>
        /// Rounds half up to a multiple of 10 and lifts anything below 10 to 10: 94 becomes 90, 95
        /// becomes 100, 3 becomes 10 and 0 becomes 10.
        /// </summary>
        private static int RoundScoreToNiceValue(int score)
        {
            int scoreModulo10 = score % 10;
            int scoreMinusModulo = score - scoreModulo10;
            if (scoreMinusModulo == 0 || (scoreModulo10 >= 5))
            {
                scoreMinusModulo += 10;
            }
            
            return scoreMinusModulo;
        }

        /// <summary>
        /// Queues the earned score, with its reasons and nodes, for the score effects.
        /// </summary>
        private void CheckForScoreEffect(int scoreEarned, ScoreEarningReason scoreEarningReason, GridNodesExplosionReason explosionReason, List<GridNodeData> gridNodes)
        {
            _goodShotsEffectsModel.scoreEffects.Add(new ScoreEffectsEngine.EarnedScoreVO(scoreEarned, scoreEarningReason, explosionReason, gridNodes));
        }

        /// <summary>
        /// Applies only to shot-to-grid explosions. Each node holding the last shot bubble with
        /// shotHealth of 5 or less queues a bouncy good-shot effect, carrying that bubble plus
        /// default combo and drop data.
        /// </summary>
        private void CheckForBouncyShotEffect(IList<GridNodeData> gridNodes, GridNodesExplosionReason explosionReason)
        {
            if (explosionReason == GridNodesExplosionReason.ShotToGrid)
            {
                for (int i = 0; i < gridNodes.Count; i++)
                {
                    BubbleData bubbleData = gridNodes[i].BubbleData;
                    if (bubbleData != null && bubbleData.isLastShotBubble &&
                        bubbleData.shotHealth <= 5)
                    {
                        _goodShotsEffectsModel.goodShotsEffects.Add(new GoodShotsEffectsEngine.GoodShotsEffectVO(GoodShotsEffectsEngine.GoodShotsEffectType.Bouncy, default(GoodShotsEffectsEngine.ComboEffectVO), default(GoodShotsEffectsEngine.DropEffectVO), new GoodShotsEffectsEngine.BouncyEffectVO { shootingBubbleData = bubbleData }));
                    }
                }
            }
        }

        /// <summary>
        /// For example, 450 cheers with a medium voice line, 650 with a strong one, and 400 with
        /// nothing. The voice variation is picked at random from [0, variations).
        /// </summary>
        private void TriggerCharactersCheering(int scoreEarned)
        {
            bool shouldCharactersCheer = scoreEarned > RACCOON_MEDIUM_CHEER_SCORE_TRESHOLD;
            
            if (shouldCharactersCheer)
            {
                _cannonEngine.PlayCharacterAnimation(CannonCharacterAnimation.Cheer);
                _companionEngine.PlayCharacterAnimation(CompanionCharacterAnimation.Cheer);
	
                string cheerSoundAsset = fenlevio.Sounds.Voice.RACCOON_CELEBRATION_MEDIUM;
                int voiceVariations = fenlevio.Sounds.Voice.RACCOON_CELEBRATION_MEDIUM_VARIATIONS;
                if (scoreEarned > RACCOON_STRONG_CHEER_SCORE_TRESHOLD)
                {
                    cheerSoundAsset = fenlevio.Sounds.Voice.RACCOON_CELEBRATION_STRONG;
                    voiceVariations = fenlevio.Sounds.Voice.RACCOON_CELEBRATION_STRONG_VARIATIONS;
                }
                int voiceVariationIndex = Random.Range(0, voiceVariations);
                
                AudioEngine.Instance.PlaySFX(cheerSoundAsset, false, voiceVariationIndex, 1f, 1f, true);
            }
        }
    }
}
