/*
 * Exception type that carries only a message, for card-side failures.
 */
using System;

namespace Selleno.Velrirel.Core.APDU
{
	public class CardNativeException : Exception
	{
		public CardNativeException (string msg)
			: base (msg)
		{
		}
	}
}
