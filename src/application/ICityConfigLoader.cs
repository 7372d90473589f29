/*
 * Declares a loader that returns the CityConfig for an integer city index.
 */
using fenlevio.city.config;

namespace fenlevio.application
{
    public interface ICityConfigLoader
    {
        CityConfig GetCityConfig(int cityIndex);
    }
}
