using System;

namespace Selleno.Velrirel.Core.APDU
{
    /// <summary>
    /// A response APDU: the data followed by the two status bytes. A reply too short to hold the
    /// status bytes is a transport error.
    /// </summary>
    public class InternalAPDUResponse
    {
        public InternalAPDUResponse(byte[] response)
        {
            if (response == null || response.Length < 2)
            {
                Errored = true;
                ErrorMessage = "No status word was returned by the card";
                return;
            }

            Data = new byte[response.Length - 2];
            Array.Copy(response, Data, Data.Length);
            SW1 = response[response.Length - 2];
            SW2 = response[response.Length - 1];
        }

        public byte[] Data { get; private set; }
        public byte SW1 { get; private set; }
        public byte SW2 { get; private set; }

        public ushort Status
        {
            get { return (ushort)((SW1 << 8) | SW2); }
        }

        public bool Errored { get; private set; }
        public string ErrorMessage { get; private set; }
    }
}
