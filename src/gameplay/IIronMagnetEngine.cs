/*
 * Iron magnet engine: linked to an IIronBubbleEngine, it creates magnets at a position, updates
 * and destroys them, and reports a magnet's Y coordinate.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IIronMagnetEngine : IBaseEngine, IInjectable
    {
        void SetupForIronBubbles(IIronBubbleEngine ironBubbleEngine);

        void CreateMagnet(IronMagnetData data, Vector2 position);

        void DestroyMagnet(IronMagnetData data);

        void UpdateMagnet(IronMagnetData data);

        float GetMagnetY(IronMagnetData data);
    }
}
