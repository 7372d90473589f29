/*
 * Gameplay camera access: the Camera itself, a background darkening toggle, and a signal carrying
 * CameraUpdateValues; IIronBubbleEngine takes this engine in RegisterToGameplayCameraUpdate.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IGameplayCameraEngine : IBaseEngine, IInjectable
    {
        Camera GetCamera();
        void SetBackgroundDarkened(bool isDarkened);

        Signal<CameraUpdateValues> GameplayerCameraUpdateSignal { get; }
    }
}
