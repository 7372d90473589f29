/*
 * Works out how many coins it costs to pay for a monument instead of handing in common, rare and
 * epic resources. It computes a price under each resource type's config and charges the highest of
 * them, rounded up to a multiple of ten.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class GetPayForMonumentCoinPriceCommand : BaseCommand
    {
        [Inject] protected ConfigService _configService;
        
        public int Execute(int commonAmount, int rareAmount, int epicAmount)
        {
            var resourceTypeCoinsRequired = new float[3];
            // The loop index is cast to Resource.Type, so it assumes the first three enum values
            // are the types priced here.
            for (int i = 0; i < resourceTypeCoinsRequired.Length; i++)
            {
                var resourceType = (Resource.Type)i;
                var priceConfig = _configService.GetConfig<BalancingGeneralConfig>().GetPayForMonumentCoinPriceVariables(resourceType);

                // Each term is ln(amount + 1) raised to a configured power; an amount of 0 gives
                // ln(1) = 0, so that term adds nothing when its power is positive.
                var commonCoinsRequired = Mathf.Pow(Mathf.Log(commonAmount + 1f), priceConfig.commonResourcePower);
                var rareCoinsRequired = Mathf.Pow(Mathf.Log(rareAmount + 1f), priceConfig.rareResourcesPower);
                var epicCoinsRequired = Mathf.Pow(Mathf.Log(epicAmount + 1f), priceConfig.epicResourcesPower);

                float[] valueCoinsRequired =
                    {commonCoinsRequired, rareCoinsRequired, epicCoinsRequired};
                // Only the term whose index matches the current type is scaled by that type's
                // coefficient.
                valueCoinsRequired[i] *= priceConfig.resourceCoefficient;

                resourceTypeCoinsRequired[i] = (priceConfig.multiplicator * (valueCoinsRequired[0] +
                                                                             valueCoinsRequired[1] +
                                                                             valueCoinsRequired[2]));
            }

            var coinsRequired = Mathf.Max(resourceTypeCoinsRequired);
            // Rounds up to the next multiple of ten, for example 123.4 becomes ceil(12.34) = 13,
            // giving 130, while exactly 120 stays 120.
            return Mathf.CeilToInt(coinsRequired / 10f) * 10;
        }
    }
}
