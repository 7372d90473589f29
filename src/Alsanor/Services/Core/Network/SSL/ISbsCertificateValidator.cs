/*
 * Contract that decides whether a given X.509 certificate is accepted as valid.
 */
using System.Security.Cryptography.X509Certificates;

namespace Alsanor.Services.Core.Network.SSL
{
	public interface ISbsCertificateValidator
	{
		bool IsCertificateValid(X509Certificate certificate);
	}
}
