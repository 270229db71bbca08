using System;

namespace Selleno.Velrirel.Core.Attributes
{
    /// <summary>
    /// Marks a number that is shown in hex.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class HexFormatAttribute : Attribute
    {
    }
}
