using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
    /// <summary>
    /// Base for city transactions that act on a city's config and progress and fill a tracking-data
    /// dictionary.
    /// </summary>
    public abstract class BaseCityTransaction
    {
        public abstract void Execute (CityConfig cityConfig, CityProgress cityProgress, Dictionary<string, object> trackingData);
    }
}
