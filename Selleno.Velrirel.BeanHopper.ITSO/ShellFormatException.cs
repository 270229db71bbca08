/*
 * Reports a structurally invalid shell, carrying a ShellFormatExceptionReason whose text is
 * appended to the exception message through GetDescription.
 */
using System;
using System.ComponentModel;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO
{
    public class ShellFormatException : Exception
    {
        /// <summary>
        /// Records which sector chain table rule the shell broke.
        /// </summary>
        public enum ShellFormatExceptionReason
        {
            [Description("The sector chain table for an IPE on the shell is cyclic, i.e. it refers to itself")]
            CyclicSectorChainTable,
            
            [Description("The sector chain table for an IPE ended in a zero which is not permitted unless the sector is empty")]
            ZeroTerminatedSectorChainTable
        }


        public ShellFormatExceptionReason Reason { get; set; }

        public ShellFormatException(ShellFormatExceptionReason reason)
            : base("The shell format is invalid: " + reason.GetDescription())
        {
            Reason = reason;
        }

        /// <summary>
        /// The caller's message comes first, then a colon and the reason's description.
        /// </summary>
        public ShellFormatException(string message, ShellFormatExceptionReason reason)
            : base(message + ": " + reason.GetDescription())
        {
            Reason = reason;
        }

    }
}
