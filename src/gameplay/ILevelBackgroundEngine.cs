/*
 * Binds a level background to a scene camera with a parallax coefficient.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface ILevelBackgroundEngine : IBaseEngine, IInjectable
    {
        void BindCamera(Camera sceneCamera, float parallaxCoefficient);
    }
}
