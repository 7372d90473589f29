/*
 * Read-only access to A/B test tracking data and test group strings.
 */
namespace Alsanor.Services.ConfigService.ABTesting
{
	public interface ISbsABTesting
	{
		string trackingData { get; }

		string abTestGroups { get; }
	}
}
