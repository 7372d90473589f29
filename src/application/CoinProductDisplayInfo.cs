
/*
 * Coin package display data: the inherited price text plus its config entry.
 */
namespace fenlevio.application {
	public class CoinProductDisplayInfo : BaseProductDisplayInfo {
		public CoinsPackageConfigEntry configEntry;
	}
}
