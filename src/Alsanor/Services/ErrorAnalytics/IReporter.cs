/*
 * Error reporter that is also an IConsumer; start and error reports take a payload, info objects
 * and a custom user id, and each runs as a coroutine alongside background delivery.
 */
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Services.ErrorAnalytics
{
	public interface IReporter : IConsumer
	{
		IEnumerator ReportStart(string payload, Information.Sbs sbsInfo, Information.App appInfo, string customUserId);

		IEnumerator ReportError(string payload, Information.Sbs sbsInfo, Information.App appInfo, string customUserId);

		IEnumerator DeliverReportsInBackground();
	}
}
