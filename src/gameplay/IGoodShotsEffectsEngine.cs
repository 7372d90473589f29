/*
 * Shows a good-shots effect described by a GoodShotsEffectVO.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IGoodShotsEffectsEngine : IBaseEngine, IInjectable
    {
        void ShowGoodShotsEffect(GoodShotsEffectsEngine.GoodShotsEffectVO goodShotsEffectVo);
    }
}
