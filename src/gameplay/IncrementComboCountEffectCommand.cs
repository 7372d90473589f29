/*
 * Records a combo effect instead of showing it. It increments the visual combo count and queues an
 * entry holding the new count, the grid nodes involved and an optional initiator position, for a
 * later command to display.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class IncrementComboCountEffectCommand : BaseNoAllocCommand
	{
		[Inject]
		protected ScoreModel _scoreModel;
		
		[Inject]
		protected GoodShotsEffectsModel _goodShotsEffectsModel;
		
		public void Execute(List<GridNodeData> gridNodes, bool hasInitiatorPosition = false, Vector2 initiatorPosition = default)
		{
			_scoreModel.IncrementVisualComboCount();

			GoodShotsEffectsEngine.ComboEffectVO comboEffectVO = new GoodShotsEffectsEngine.ComboEffectVO
			{
				comboCount = _scoreModel.VisualComboCount,
				gridNodes = gridNodes,
				hasInitiatorPosition = hasInitiatorPosition,
				initiatorPosition = initiatorPosition
			};
			
			_goodShotsEffectsModel.goodShotsEffects.Add(new GoodShotsEffectsEngine.GoodShotsEffectVO(GoodShotsEffectsEngine.GoodShotsEffectType.Combo, comboEffectVO));
		}
	}
}
