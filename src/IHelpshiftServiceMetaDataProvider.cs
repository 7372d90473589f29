/*
 * Declares a provider of two dollar amounts: the total spent and the VIP threshold.
 */
namespace fenlevio
{
    public interface IHelpshiftServiceMetaDataProvider
    {
        float GetAmountOfDollarsSpent();
        float GetDollarAmountForVipThreshold();
    }
}
