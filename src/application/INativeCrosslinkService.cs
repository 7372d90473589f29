/*
 * Declares a crosslink service that is set up from a manifest URL through Init and fed keywords. A
 * crosslink is refreshed and read separately for each NativeCrosslinkType slot.
 */
namespace fenlevio.application
{
    using System.Collections.Generic;

    public interface INativeCrosslinkService : IInjectable
    {
        void Init(string manifestUrl);
        void UpdateKeywords(IEnumerable<string> keywords);
        void RefreshNativeCrosslink(NativeCrosslinkType type);
        NativeCrosslink GetCurrentNativeCrosslink(NativeCrosslinkType type);
    }

    public enum NativeCrosslinkType
    {
        QuitScreen = 0,
        FlyIn = 1,
        OutOfLives = 2
    }
}
