/*
 * Chooses explosion sounds from how many exploded nodes held bubbles and the current chain index.
 * If no node held a bubble, nothing plays. Running out of lives or hitting spikes plays the
 * useless-explosion sound. Every other reason plays an explosion effect scaled by bubble count,
 * plus a random tone variation pitched by chain index.
 */
using UnityEngine;
using fenlevio.application;

namespace fenlevio.gameplay
{
	public class PlayGridNodesExplosionSound : BaseNoAllocCommand
	{
		[Inject] protected ScoreModel _scoreModel;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		
		public void Execute(ExplodeGridNodesEffectData effectData)
		{
			var bubbleCount = 0;

			for (int i = 0; i < effectData.gridNodes.Count; i++)
			{
				GridNodeData gridNodeData = effectData.gridNodes[i];

				if (gridNodeData.BubbleData != null)
				{
					bubbleCount++;
				}
			}

			if (bubbleCount > 0)
			{
				if (effectData.explosionReason == GridNodesExplosionReason.ShotBubbleRanOutOfLives
				    || effectData.explosionReason == GridNodesExplosionReason.ShotToSpikes) // this is always only a single bubble
				{
					_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.BUBBLE_EXPLOSION_USELESS, true);
				}
				else
				{
					// Volume rises from 0.5 to 1 as the bubble count goes from 0 to 10. For
					// example, 4 bubbles give 0.7, and 10 or more stay at 1.
					float volume = Mathf.Lerp(0.5f, 1f, Mathf.Clamp01(bubbleCount / 10f));
					
					var sfxData =
						new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.BUBBLE_EXPLOSION, volume);

					_gameplayNoAllocCommands.PlaySoundCommand.Execute(sfxData);

					// Lerp clamps its factor, so chain index 7 and above give a 0.2 factor. For
					// example, volume 0.7 at chain 0 gives 0.091.
					float toneVolume = volume * Mathf.Lerp(0.13f, 0.2f, _scoreModel.ChainIndex / 7f);

					// Subtracts an octave from the chain's semitone step, so chain 3 gives 0 - 12
					// = -12.
					int semitones = GetPitchSemitones(_scoreModel.ChainIndex) - 12;
					float pitch = PitchHelper.GetPitch(semitones);
						
					var toneData =
						new PlaySoundCommand.Data().ConfigureAsSFXVariation(Sounds.Gameplay.BUBBLE_EXPLOSION_TONE,
							Random.Range(0, Sounds.Gameplay.BUBBLE_EXPLOSION_TONE_VARIATIONS), toneVolume, pitch);
					_gameplayNoAllocCommands.PlaySoundCommand.Execute(toneData);
				}
			}
		}

		private int GetPitchSemitones(int chainIndex)
		{
			// Indices above 6, and any negative index, fall to the default of 7.
			switch (chainIndex)
			{
				case 0 : return -5;
				case 1 : return -3;
				case 2 : return -1;
				case 3 : return 0;
				case 4 : return 2;
				case 5 : return 4;
				case 6 : return 6;
				default : return 7;
			}
		}
	}
}
