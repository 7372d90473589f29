using System.Security.Cryptography;
using System.Text;

namespace fenlevio
{
	public static class CryptoUtils
	{
		/// <summary>
		/// The MD5 of the text's UTF-8 bytes as 32 lower-case hex digits.
		/// </summary>
		public static string GetMD5String(string text)
		{
			byte[] hash;
			using (MD5 md5 = MD5.Create())
			{
				hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
			}
			StringBuilder builder = new StringBuilder(hash.Length * 2);
			for (int i = 0; i < hash.Length; i++)
			{
				builder.Append(hash[i].ToString("x2"));
			}
			return builder.ToString();
		}
	}
}
