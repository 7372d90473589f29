/*
 * Ties quest type DoXTimesCityRelated to the AlwaysTrueStrategy base, passing the city model to
 * it.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class DoXTimesCityRelatedStrategy : AlwaysTrueStrategy
    {
        private readonly CityModel _cityModel;
        public DoXTimesCityRelatedStrategy(CityModel cityModel) : base(cityModel, QuestType.DoXTimesCityRelated)
        { }
    }
}
