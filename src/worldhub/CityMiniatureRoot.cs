/*
 * A SceneRoot that also holds a reference to a CityMiniatureContainer.
 */
using fenlevio.foundation;

namespace fenlevio.worldhub
{
    public class CityMiniatureRoot : SceneRoot
    {
        public CityMiniatureContainer miniatureContainer;
    }
}
