/*
 * Shared lists of pending good-shot and score effect descriptions. DropUnhingedGridNodesCommand
 * appends drop entries here.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay {

	public class GoodShotsEffectsModel : IInjectable {

		public List<GoodShotsEffectsEngine.GoodShotsEffectVO> goodShotsEffects = new List<GoodShotsEffectsEngine.GoodShotsEffectVO>();
		public List<ScoreEffectsEngine.EarnedScoreVO> scoreEffects = new List<ScoreEffectsEngine.EarnedScoreVO>();

	}
}
