/*
 * Holds one shared string constant naming the lives currency.
 */
namespace fenlevio.application
{
  public static class VideoAdsConstants
  {
    public static readonly string CURRENCY_LIVES = "lives";
  }
}
