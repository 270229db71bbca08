using System;

namespace Selleno.Velrirel.Core.Attributes
{
    /// <summary>
    /// Marks a number holding an ITSO date-time stamp, minutes since 1 January 1997.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DateTimeStampFormatAttribute : Attribute
    {
    }
}
