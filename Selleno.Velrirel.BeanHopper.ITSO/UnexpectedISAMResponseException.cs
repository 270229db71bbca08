/*
 * Wraps an ISAM response code that callers did not expect, looking up its description for the
 * message and its details through ITSODataConverter. Fatal and ExceptionMessageToRaise read those
 * details, falling back to false and 0 when the lookup gives null.
 */
using System;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO
{
    public class UnexpectedISAMResponseException : Exception
    {
        public ITSODataConverter.ITSOResponseCodeDetails Details { get; set; }

        public ushort ResponseCode { get; set; }

        public bool Fatal
        {
            get
            {
                return Details != null && Details.Fatal;
            }
        }

        public byte ExceptionMessageToRaise
        {
            get
            {
                return (byte) (Details != null ? Details.ExceptionMessageToRaise : 0);
            }
        }

        /// <summary>
        /// Settable flag that this class itself never reads.
        /// </summary>
        public bool MessageHandled { get; set; }

        public UnexpectedISAMResponseException(ushort responseCode)
            : base(ITSODataConverter.APDUResponseCodeToDescription(responseCode))
        {
            ResponseCode = responseCode;
            Details = ITSODataConverter.GetITSOResponseCodeDetails(responseCode);
        }

        /// <summary>
        /// The caller's message precedes a colon and the code's description.
        /// </summary>
        public UnexpectedISAMResponseException(ushort responseCode, string message)
            : base(message + ": " + ITSODataConverter.APDUResponseCodeToDescription(responseCode))
        {
            ResponseCode = responseCode;
            Details = ITSODataConverter.GetITSOResponseCodeDetails(responseCode);
        }
    }
}
