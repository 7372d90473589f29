namespace Alsanor.Services.ConfigService
{
	/// <summary>
	/// Validation of sbs config.
	/// </summary>
	public interface ISbsConfigValidation
	{
		/// <summary>
		/// Verifies if the sbs response signature is matches with its body data.
		/// </summary>
		/// <returns>If the data can be considered genuine from the the sy_seref_base_url.</returns>
		/// <param name="body">Body as string.</param>
		/// <param name="signature">configuration signature string, base64 string</param>
		/// <param name="signatureAlgo">configuration sinnature algo</param>
		/// <param name="publicKey">Public key. Will be assigned by the backend team.</param>
		bool VerifySBSResponse(string body, string signature, string signatureAlgo, string publicKey);
	}
}
