/*
 * Converts between six-bit values and Base64 characters through one 64-character lookup string,
 * where each character's index is its value.
 */
using System;
using System.Linq;

namespace Selleno.Velrirel.Core.Helpers
{
	/// <summary>
	/// Helpers for Base64 encoding
	/// 0-25:			A-Z
	/// 26-51:			a-z
	/// 52-61:			0-9
	/// 62: 			+
	/// 63:				/
	/// </summary>
	public static class Base64
	{

		public static char GetASCIICharByValue(int value)
		{
			if (value >= base64Table.Length)
			{
				throw new ArgumentOutOfRangeException("value");
			}
			return base64Table[value];
		}

		public static int GetValueByASCIIChar(char ascii)
		{
			// Characters outside the table, such as the padding '=', throw here rather than
			// yielding -1 from IndexOf.
			if (!base64Table.Contains(ascii))
			{
				throw new ArgumentOutOfRangeException("ascii");
			}
			return base64Table.IndexOf(ascii);
		}

		static string base64Table = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

	}
}
