/*
 * Injectable container that holds references to the resource bar engine and the flying icon
 * overlay engine.
 */
using UnityEngine;

namespace fenlevio.application
{
    public class AuxEnginesHolder : IInjectable
    {
        public IResourceBarEngine resourceBarEngine;
        public IFlyingIconOverlayEngine flyingIconOverlayEngine;
    }
}
