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

namespace Alsanor.Services.Utilities
{
	public static class CryptoUtils
	{
		/// <summary>
		/// The MD5 of the text's UTF-8 bytes as 32 lower-case hex digit characters.
		/// </summary>
		public static char[] GetMD5Chars(string text)
		{
			return fenlevio.CryptoUtils.GetMD5String(text).ToCharArray();
		}

		/// <summary>
		/// The value 0..15 of one hex digit ('0'-'9', 'a'-'f' or 'A'-'F'); -1 for any other char.
		/// </summary>
		public static int HexCharToHexInt(char hexChar)
		{
			if (hexChar >= '0' && hexChar <= '9')
			{
				return hexChar - '0';
			}
			if (hexChar >= 'a' && hexChar <= 'f')
			{
				return hexChar - 'a' + 10;
			}
			if (hexChar >= 'A' && hexChar <= 'F')
			{
				return hexChar - 'A' + 10;
			}
			return -1;
		}
	}
}
