/*
 * Breakable bouncer lifecycle: created from a CreateBouncerVO, then removed by explosion, melting,
 * area melting or fade-out, plus unculling of crumbling effects.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IBreakableBouncersEngine : IBaseEngine, IInjectable
    {
        void CreateBouncer(BreakableBouncersEngine.CreateBouncerVO bouncer);

        void ExplodeBouncer(BreakableBouncerData bouncerData);

        void MeltBouncer(BreakableBouncerData bouncerData);

        /// <summary>
        /// Acts on every bouncer inside a CircularAreaVO instead of one given bouncer.
        /// </summary>
        void MeltBouncersInArea(CircularAreaVO area);

        void FadeOutBouncer(BreakableBouncerData bouncerData);

        void UncullCrumblingEffects(BreakableBouncerData bouncerData);
    }
}
