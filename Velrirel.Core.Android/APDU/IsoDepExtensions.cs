/*
 * Sends a command to an ISO-DEP tag as a short APDU on a background task and gathers chained
 * replies into one response. The frame is class, instruction, P1, P2, then a length byte and the
 * data when there is data, then a zero Le. While the reply status is 91 AF and the command does
 * not ask to stop there, its data is kept and a continuation frame is sent instead. The collected
 * data plus the final status words form the result, and a closed or lost tag yields null. DESFire
 * native command codes are listed alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Nfc.Tech;
using System.Threading.Tasks;
using Selleno.Velrirel.Core.APDU;
using Common.Logging;
using Android.Nfc;

namespace Velrirel.Core.Android.APDU
{
    public static class IsoDepExtensions
    {
        internal static readonly ILog Log = LogManager.GetLogger(typeof(IsoDepExtensions));

        public static Task<InternalAPDUResponse> SendCommandAsync(this IsoDep iso, InternalAPDUCommand apduCmd)
        {
            var sendTask = Task.Run(() => 
            {
                var apdu = new byte[] { apduCmd.Class, apduCmd.Ins, apduCmd.P1, apduCmd.P2 };
                if (apduCmd.Data != null)
                {
                    apdu = apdu.Concat(new byte[] { (byte)apduCmd.Data.Length }).ToArray();
                    apdu = apdu.Concat(apduCmd.Data).ToArray();
                }
                // An Le of zero asks the card for up to 256 response bytes.
                apdu = apdu.Concat(new byte[] { 0x00 }).ToArray();
                var allResponses = new List<byte>();
                InternalAPDUResponse apduResponse;
                while (true)
                {
                    byte[] response;
                    // Checked on every pass, so a tag closed partway through a chain ends the
                    // exchange with null.
                    if (!iso.IsConnected)
                        return null;
                    try
                    {
                        response = iso.Transceive(apdu);
                    }
                    catch(TagLostException)
                    {
                        Log.Warn("Connection with NFC lost");
                        return null;
                    }
                    apduResponse = new InternalAPDUResponse(response);
                    // With StopOn0xAF set, a 91 AF reply is returned as it stands rather than
                    // continued.
                    if (!apduCmd.StopOn0xAF && apduResponse.SW1 == 0x91 && apduResponse.SW2 == 0xAF)
                    {
                        if (apduResponse.Data != null)
                            allResponses.AddRange(apduResponse.Data);
                        // Every later pass sends the continuation frame, never the original
                        // command again.
                        apdu = ContCommand;
                        continue;
                    }
                    if (apduResponse.Data != null)
                        allResponses.AddRange(apduResponse.Data);
                    allResponses.AddRange(new byte[] { apduResponse.SW1, apduResponse.SW2 });
                    // Example: frames carrying 3 and then 2 data bytes, the second ending 91 00,
                    // give 5 data bytes followed by 91 00.
                    apduResponse = new InternalAPDUResponse(allResponses.ToArray());
                    return apduResponse;
                } 
            });
            return sendTask;
        }

        /// <summary>
        /// Wrapped DESFire continuation: class 0x90, instruction 0xAF, zero parameters and Le, no
        /// data.
        /// </summary>
        static readonly byte[] ContCommand = new byte[] { 0x90, 0xAF, 0x00, 0x00, 0x00 };
    }

    public enum DesfireCommand : byte
    {
        Version = 0x60,
        GetAppIds = 0x6A,
        SelectApp = 0x5A,
        GetKeysDetails = 0x45,
        GetFileIds = 0x6F,
        GetFileSettings = 0xF5,
        ReadData = 0xBD
    }
}
