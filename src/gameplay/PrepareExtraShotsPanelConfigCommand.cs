/*
 * Builds four extra shots package configs, each with four bubble colors and the default cost from
 * ExtraShotsConfig. A feature flag picks one of two rule sets. The first set draws colors weighted
 * by _colorRatings and mixes in plain random colors. The second runs the cannon colors through a
 * separate filter chain from ExtraShotsPackageFilters for each color slot. In both sets the fourth
 * package comes from CreateRandomPackage. Colors are drawn at call time, so each Execute can
 * return different packages.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
    public class PrepareExtraShotsPanelConfigCommand : BasePrepareExtraShotsCommand
    {
        /// <summary>
        /// First step of every filter chain, so only colors with a positive total amount are
        /// candidates.
        /// </summary>
        private readonly IsExistingColorFilter _isExistingColorFilter = new IsExistingColorFilter();
        
        public PrepareExtraShotsPanelConfigCommand()
        {
          
        }
        
        public ExtraShotsPackageConfig[] Execute() 
        {
            if (_featureFlags.extraShotsRulesImprovement)
            {
                return GetImprovedExtraShots();
            }
         
            return GetOriginalExtraShots();
        }

        private ExtraShotsPackageConfig[] GetOriginalExtraShots()
        {
            // Runs before any package is built, since the packages below read state this step
            // prepares.
            PrepareRatings();
            
            // Array order is the order shown. The named packages go from four weighted colors down
            // to one weighted and three random ones.
            var orderedToShow = new[]
            {
                CreateFirstPackage(),
                CreateSecondPackage(),
                CreateThirdPackage(),
                CreateRandomPackage()
            };
            
            return orderedToShow;
        }

        /// <summary>
        /// All four colors weighted by rating.
        /// </summary>
        private ExtraShotsPackageConfig CreateFirstPackage()
        {
            return new ExtraShotsPackageConfig
            {
                packageName = "1",
                colors = new[] { GetWeightedRandomColor(), GetWeightedRandomColor(), GetWeightedRandomColor(), GetWeightedRandomColor() },
                price = _configService.GetConfig<ExtraShotsConfig>().defaultCost
            };
        }

        /// <summary>
        /// Two weighted colors and two plain random ones.
        /// </summary>
        private ExtraShotsPackageConfig CreateSecondPackage()
        {
            return new ExtraShotsPackageConfig
            {
                packageName = "2",
                colors = new[] { GetWeightedRandomColor(), GetWeightedRandomColor(), GetRandomColor(), GetRandomColor() },
                price = _configService.GetConfig<ExtraShotsConfig>().defaultCost
            };
        }

        /// <summary>
        /// One weighted color and three plain random ones.
        /// </summary>
        private ExtraShotsPackageConfig CreateThirdPackage()
        {
            return new ExtraShotsPackageConfig
            {
                packageName = "3",
                colors = new[] { GetWeightedRandomColor(), GetRandomColor(), GetRandomColor(), GetRandomColor() },
                price = _configService.GetConfig<ExtraShotsConfig>().defaultCost
            };
        }

        private ExtraShotsPackageConfig[] GetImprovedExtraShots()
        {
            // Prepares the state the filter-based packages read, before any of them is built.
            PrepareList();
            
            var orderedToShow = new[]
            {
                CreateFirstNewPackage(),
                CreateSecondNewPackage(),
                CreateThirdNewPackage(),
                CreateRandomPackage()
            };
            
            return orderedToShow;
        }

        /// <summary>
        /// Each color slot has its own filter chain, so one package can mix colors chosen by
        /// different rules.
        /// </summary>
        private ExtraShotsPackageConfig CreateFirstNewPackage()
        {
            return new ExtraShotsPackageConfig
            {
                packageName = "1",
                colors = new[]
                    {
                        GetColorFromFilters(ExtraShotsPackageFilters.GetPackageOneColorOne()),
                        GetColorFromFilters(ExtraShotsPackageFilters.GetPackageOneColorTwo()),
                        GetColorFromFilters(ExtraShotsPackageFilters.GetPackageOneColorThree()),
                        GetColorFromFilters(ExtraShotsPackageFilters.GetPackageOneColorFour())
                    },
                price = _configService.GetConfig<ExtraShotsConfig>().defaultCost
            };
        }
        
        private ExtraShotsPackageConfig CreateSecondNewPackage()
        {
            return new ExtraShotsPackageConfig
            {
                packageName = "2",
                colors = new[]
                    {
                        GetColorFromFilters(ExtraShotsPackageFilters.GetPackageTwoColorOne()),
                        GetColorFromFilters(ExtraShotsPackageFilters.GetPackageTwoColorTwo()),
                        GetColorFromFilters(ExtraShotsPackageFilters.GetPackageTwoColorThree()),
                        GetColorFromFilters(ExtraShotsPackageFilters.GetPackageTwoColorFour())
                    },
                price = _configService.GetConfig<ExtraShotsConfig>().defaultCost
            };
        }
        
        private ExtraShotsPackageConfig CreateThirdNewPackage()
        {
            return new ExtraShotsPackageConfig
            {
                packageName = "3",
                colors = new[]
                {
                    GetColorFromFilters(ExtraShotsPackageFilters.GetPackageThreeColorOne()),
                    GetColorFromFilters(ExtraShotsPackageFilters.GetPackageThreeColorTwo()),
                    GetColorFromFilters(ExtraShotsPackageFilters.GetPackageThreeColorThree()),
                    GetColorFromFilters(ExtraShotsPackageFilters.GetPackageThreeColorFour())
                },
                price = _configService.GetConfig<ExtraShotsConfig>().defaultCost
            };
        }

        /// <summary>
        /// Starts from the cannon colors with a positive total and narrows them through each filter
        /// in order. Order matters because a ranking filter ranks only what earlier filters left.
        /// </summary>
        private BubbleColor GetColorFromFilters(BaseFilter<BubbleColorInfo>[] filters)
        {
            var listToFilter = _isExistingColorFilter.GetFilterResult(_cannonColorInfo);
            for (int i = 0; i < filters.Length; i++)
            {
                var filter = filters[i];
                listToFilter = filter.GetFilterResult(listToFilter);
            }

            // Only the color of the entry returned by Any is used.
            var flatColor = listToFilter.Any();
            var color = flatColor.color;

            return color;
        }
        
        /// <summary>
        /// Passes the ratings' weights to RandomIndexGenerator with every entry marked available,
        /// and returns the color at the index it chooses.
        /// </summary>
        private BubbleColor GetWeightedRandomColor()
        {
            BubbleColor color;
            // With no ratings at all it falls back to a plain random color.
            if (_colorRatings.Count > 0)
            {
                var i = 0;
                var elements = new BubbleColor[_colorRatings.Count];
                var parameters = new float[_colorRatings.Count];
                var availableElementsMask = new bool[_colorRatings.Count];
                // Copies the ratings into parallel arrays, so the same index links each weight to
                // its color.
                foreach (var weightedColor in _colorRatings)
                {
                    elements[i] = weightedColor.Color;
                    parameters[i] = weightedColor.Weight;
                    availableElementsMask[i] = true;
                    ++i;
                }

                var index = RandomIndexGenerator.GetIndex(parameters, availableElementsMask);
                color = elements[index];
            }
            else
            {
                color = GetRandomColor();
            }

            return color;
        }
    }
}
