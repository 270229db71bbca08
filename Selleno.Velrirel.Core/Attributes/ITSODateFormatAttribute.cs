using System;

namespace Selleno.Velrirel.Core.Attributes
{
    /// <summary>
    /// Marks a number holding an ITSO date, days since 1 January 1997.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ITSODateFormatAttribute : Attribute
    {
    }
}
