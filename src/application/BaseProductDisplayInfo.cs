/*
 * Base for store product display data, carrying the price text to show.
 */
namespace fenlevio.application {
	public abstract class BaseProductDisplayInfo {
		public string priceText;
	}
}
