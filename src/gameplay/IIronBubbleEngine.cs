/*
 * Iron bubble engine: given a count ahead of creation and an active magnets provider, it creates
 * iron bubbles at grid coordinates, drops, destroys, shoots them or makes them fall through, and
 * registers for gameplay camera updates.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IIronBubbleEngine : IBaseEngine, IInjectable
    {
        void PrepareIronBubbleCreation(int count);

        /// <summary>
        /// The magnet list comes from an IActiveMagnetsProvider, while IIronMagnetEngine in turn
        /// takes this engine in SetupForIronBubbles.
        /// </summary>
        void SetActiveMagnetsProvider(IActiveMagnetsProvider activeMagnetsProvider);
        
        /// <summary>
        /// Placement is by integer grid column and row rather than a world position.
        /// </summary>
        void CreateIronBubble(IronBubbleData data, int gridX, int gridY);

        void DropIronBubble(IronBubbleData ironBubbleData);

        void DestroyIronBubble(IronBubbleData data);

        void MakeIronBubbleFallThrough(IronBubbleData data);

        void SpawnAndShootIronBubble(IronBubbleData data, float angle, Vector3 startPosition);

        void RegisterToGameplayCameraUpdate(IGameplayCameraEngine gameplayCameraEngine);
    }
}
