/*
 * Bomb rush boost: highlights a set of on-screen grid bubbles as bomb targets and, when the player
 * presses its button, turns each target still in the grid into a bomb power-up and detonates them.
 * CalculateTargets fills the selection up to the configured count, keeping earlier picks that are
 * still in the grid, and reruns on every gameplay state change until the button is pressed. The
 * first press starts ActivationRoutine, which spawns bombs in reverse selection order, activates
 * them one node at a time, waits for the button animation, counts the boost as used only if any
 * target was selected, and then completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class BombRushBoostState : BaseBoostState
	{
        [Inject] protected ConfigService _configService;
        [Inject] protected IBombRushButtonEngine _bombRushButtonEngine;
        [Inject] protected IPowerUpsEngine _powerUpsEngine;
		[Inject] protected GameplayStateModel _gameplayStateModel;
		
		/// <summary>
		/// Guards against a second press and freezes the selection once activation starts.
		/// </summary>
		private bool _isButtonPressed;
		private readonly List<BubbleData> _selectedBubbles = new List<BubbleData>();
        /// <summary>
        /// Applied in this order, each filter narrowing the candidate list left by the previous
        /// one.
        /// </summary>
        private readonly List<BaseFilter<BubbleData>> _filterList = new List<BaseFilter<BubbleData>>
        {
            new NoPowerUpFilter(),
            new NotSometimesFixedExceptPigeonHousesFilter(),
            new NoShellFilter(),
            new NoPixieFilter(),
            new AdjacentToSometimesFixedOfOtherColorFilter(),
            new NotAdjacentToPowerUpFilter(),
            new CloseToPowerUpOnOtherColorFilter(2)
        };

		protected override BoostType BoostType { get { return BoostType.BombRush; } }

		protected override void HandleBoostRoutineStart()
		{
			base.HandleBoostRoutineStart();

            _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.BOMB_RUSH_BOOST_ACTIVATION, true);
			_bombRushButtonEngine.Show();
			_bombRushButtonEngine.RequestActivationSignal.AddListener(HandleRequestActivation);
			_gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);
			CalculateTargets();
		}

		protected override void HandleEnd(State nextState)
		{
			base.HandleEnd(nextState);
			
			_gameplaySignals.gameplayStateChangedSignal.RemoveListener(HandleGameplayStateChanged);
			_bombRushButtonEngine.RequestActivationSignal.RemoveListener(HandleRequestActivation);
			// The button engine is hidden only if it was shown; the purchase path can end the
			// state without starting the boost routine.
			if (IsBoostRoutineStarted)
			{
				_bombRushButtonEngine.Hide();
			}
		}

		#region event handling

		private void HandleGameplayStateChanged()
		{
			if (!_isButtonPressed)
			{
				CalculateTargets();
			}
		}

		#endregion

		#region services

		private void CalculateTargets()
		{
			// Picks surviving from a previous run are kept after removing those no longer in the
			// grid, so only the shortfall is refilled; with a count of 3 and one survivor, the
			// loop below adds two.
			int bombSpawnCount = _configService.GetConfig<BalancingGeneralConfig>().boosts.bombRushBombCount;
			
			// Makes sure all bubbles are still valid
			_selectedBubbles.RemoveAll(b => b.state != BubbleState.Grid);
		
			// Pick bubbles until enough
			while (_selectedBubbles.Count < bombSpawnCount)
			{
				// Candidates are rebuilt on each pass so every pick sees the current selection
				// when neighbour checks run.
				var availableBubbleDatas = new List<BubbleData>(_gameplayStateModel.completelyOnScreenBubbles);
				availableBubbleDatas.RemoveAll(b => _selectedBubbles.Contains(b));
				foreach (var filter in _filterList)
				{
					availableBubbleDatas = filter.GetFilterResult(availableBubbleDatas);
				}
				// When the filters leave nothing, the selection stays short of the configured
				// count, possibly empty.
				if (availableBubbleDatas.Count <= 0)
				{
					break;
				}
				BubbleData chosenBubbleData = null;
				// Priority: those without neighbours but within range 2
				List<BubbleData> chosenList = availableBubbleDatas.FindAll(b => !HasSelectedBubbleAsNeighbor(b) && HasSelectedBubbleInRange(b, 2));
				// If none, those within range 2
				if (chosenList.Count > 0)
				{
					chosenBubbleData = chosenList.Any();
				}
				else
				{
					// Find returns the first match or null, which falls through to the next step;
					// on the first pick nothing is selected, so this is always null.
					chosenBubbleData = availableBubbleDatas.Find(b => HasSelectedBubbleInRange(b, 2));
				}
				// If none, pick any
				if (chosenBubbleData == null)
				{
					chosenBubbleData = availableBubbleDatas.Any();
				}
				// Add to list
				_selectedBubbles.Add(chosenBubbleData);
			}
			
			_bombRushButtonEngine.HighlightSpawnCandidates(_selectedBubbles);
		}
		
		/// <summary>
		/// Range 1 checks direct neighbours; range 2 also checks neighbours of neighbours through
		/// one level of recursion with range 1.
		/// </summary>
		private bool HasSelectedBubbleInRange(BubbleData bubbleData, int range)
		{
			bool result = false;
			if (HasSelectedBubbleAsNeighbor(bubbleData))
			{
				result = true;
			}
			else if (range > 1)
			{
				foreach (var neighbour in bubbleData.GridNodeData.adjacentNodes)
				{
					if (neighbour.BubbleData != null && HasSelectedBubbleInRange(neighbour.BubbleData, range - 1))
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}
		
		private bool HasSelectedBubbleAsNeighbor(BubbleData bubbleData)
		{
			// Grid nodes without a bubble are skipped.
			return bubbleData.GridNodeData.adjacentNodes.Exists(b => b.BubbleData != null && _selectedBubbles.Contains(b.BubbleData));
		}

		#endregion

		#region Activation

		private void HandleRequestActivation()
		{
			if (!_isButtonPressed)
			{
				_isButtonPressed = true;
                _coroutineRunner.StartRoutine(ActivationRoutine());
			}
		}

		private IEnumerator ActivationRoutine()
		{
			Activate();

			if (_selectedBubbles.Count > 0)
			{
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.BOMB_RUSH_BOOST_BUTTON_PRESS, true);
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.BOMB_RUSH_BOOST_SPAWNING_SEQUENCE, true);

                var activationAnimation = _bombRushButtonEngine.PlayActivationAnimation();

				// A copy is consumed from its last element so the highlight shrinks one bubble at
				// a time while the selection stays intact.
				var highlightedBubblesList = new List<BubbleData>(_selectedBubbles);
				var spawnedPowerUpBubblesList = new List<BubbleData>(_selectedBubbles.Count);

				while (highlightedBubblesList.Count > 0)
				{
					var highlightedBubble = highlightedBubblesList[highlightedBubblesList.Count - 1];
					// A target that left the grid since selection gets no bomb and is not
					// activated.
					if (highlightedBubble.state == BubbleState.Grid)
					{
						_gameplayNoAllocCommands.SpawnPowerUpOnBubbleCommand.Execute(new BombPowerUpData(true).PowerUpData, highlightedBubble, false, PowerUpSpawningDirection.None);
						spawnedPowerUpBubblesList.Add(highlightedBubble);
					}
					
					highlightedBubblesList.Remove(highlightedBubble);
					_bombRushButtonEngine.HighlightSpawnCandidates(highlightedBubblesList);
					yield return new WaitForSeconds(0.02f);
				}

				// Nodes are activated one per 0.02 s through a reused single-element list, giving
				// a chained detonation.
				var gridNodes = spawnedPowerUpBubblesList.ConvertAll(bubble => bubble.GridNodeData);
		        var miniList = new List<GridNodeData>();
				foreach (var gridNode in gridNodes)
                {
	                miniList.Add(gridNode);
	                _gameplayNoAllocCommands.ActivatePowerUpsCommand.Execute(miniList, Vector2.zero);
	                yield return new WaitForSeconds(0.02f);
	                miniList.Clear();
                }

				yield return activationAnimation;
				// Runs only after the activation animation finishes, and only when at least one
				// target was selected.
				CountBoostAsUsed();
			}
			
			// Called even with no targets, so BoostRoutine's wait loop ends in every case.
			Complete();
		}

		#endregion
	}
}
