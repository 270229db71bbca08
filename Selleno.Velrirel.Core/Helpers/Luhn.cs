namespace Selleno.Velrirel.Core.Helpers
{
    public static class Luhn
    {
        /// <summary>
        /// Appends the Luhn check digit to a string of digits, e.g. "7992739871" gives
        /// "79927398713".
        /// </summary>
        public static string AddCheckDigit(string digits)
        {
            var sum = 0;
            for (var i = 0; i < digits.Length; i++)
            {
                var digit = digits[digits.Length - 1 - i] - '0';
                if (i % 2 == 0)
                {
                    digit *= 2;
                    if (digit > 9)
                        digit -= 9;
                }
                sum += digit;
            }
            return digits + (10 - sum % 10) % 10;
        }
    }
}
