using System;

namespace Selleno.Velrirel.Core.Attributes
{
    /// <summary>
    /// Marks a number that is shown in hex, with Digits digits (0 for the type's width).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class HexFormatAttribute : Attribute
    {
        public int Digits { get; set; }
    }
}
