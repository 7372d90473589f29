/*
 * Geyser lifecycle, each step addressed by its GeyserData: created with position, rotation and
 * width, turned on and off, and destroyed.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IGeyserEngine : IBaseEngine, IInjectable
    {
        void Create(GeyserData geyserData, Vector2 position, Quaternion rotation, float width);

        void TurnOn(GeyserData geyserData);

        void TurnOff(GeyserData geyserData);

        void Destroy(GeyserData geyserData);
    }
}
