/*
 * Converts between ITSO date and time encodings and DateTime, and maps two-byte APDU status words
 * to descriptive details. Dates are day counts and DTS values minute counts from the 1 January
 * 1997 epoch, TIME is minutes since midnight, and DateF packs the digits of yyyyMMdd into nibbles,
 * read back as if they were decimal. The status table is built once, on first access under a lock,
 * and the same dictionary is then shared by every caller. Codes that are not in the table produce
 * a new fallback entry instead of failing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.Core.Helpers
{
    public class ITSODataConverter
    {
        /// <summary>
        /// Holds the text and handling flags for one status word. Fatal is true only for the
        /// memory-failure and wrong-length entries in the table, and ExceptionMessageToRaise stays
        /// 0 for every entry except 0x6F35.
        /// </summary>
        public class ITSOResponseCodeDetails
        {
            public UInt16 ResponseCode { get; set; }
            public string Description { get; set; }
            public bool Fatal { get; set; }
            /// <summary>
            /// The only way to get the appropriate exception is to forward the
            /// API exception code, no real way of knowing this apart from hard-coding
            /// </summary>
            public byte ExceptionMessageToRaise { get; set; }
        }

        /// <summary>
        /// Null until the first read of ITSOResponseCodeDetailsList builds the table; after that
        /// the same dictionary is returned on every call.
        /// </summary>
        static Dictionary<UInt16, ITSOResponseCodeDetails> _itsoResponseCodeDetailsList;
        //Provides mappings between the response codes and their descriptions
        public static Dictionary<ushort, ITSOResponseCodeDetails> ITSOResponseCodeDetailsList
        {
            get
            {
                // Once the table exists it is returned without taking the lock.
                if (_itsoResponseCodeDetailsList != null)
                {
                    return _itsoResponseCodeDetailsList;
                }
                else
                {
                    // Two threads can both see null above; the lock makes them take turns, and the
                    // second check lets the later one return the table the first built instead of
                    // building another. The lock object is the nested type's Type object, which is
                    // shared across the whole process.
                    lock (typeof(ITSOResponseCodeDetails))
                    {
                        //Check for a second time
                        if (_itsoResponseCodeDetailsList != null)
                        {
                            return _itsoResponseCodeDetailsList;
                        }

                        // Filled as a local and stored in the field only at the end, so this
                        // method never leaves the field pointing at a table it is still filling.
                        Dictionary<UInt16, ITSOResponseCodeDetails> codeDescriptions =
                        new Dictionary<ushort, ITSOResponseCodeDetails>();

                        // Dictionary.Add throws ArgumentException on a duplicate key, so each
                        // status word may be listed once; adding a code that is already present
                        // would make the getter throw on first use. ResponseCode is left unset
                        // here and filled in by the loop after the table is complete.
                        codeDescriptions.Add(0x9000, new ITSOResponseCodeDetails() { Description = "OK", Fatal = false });
                        codeDescriptions.Add(0x6400, new ITSOResponseCodeDetails() { Description = "Memory failure (Error during EEPROM update)", Fatal = true });
                        codeDescriptions.Add(0x6401, new ITSOResponseCodeDetails() { Description = "Memory failure (Error during XMEM read)", Fatal = true });
                        codeDescriptions.Add(0x6700, new ITSOResponseCodeDetails() { Description = "Wrong Length (or command case error)", Fatal = true });
                        codeDescriptions.Add(0x6900, new ITSOResponseCodeDetails() { Description = "Command not allowed: Conditions have not been met", Fatal = false });
                        codeDescriptions.Add(0x6A86, new ITSOResponseCodeDetails() { Description = "Wrong parameters P1 P2 out of range", Fatal = false });
                        codeDescriptions.Add(0x6983, new ITSOResponseCodeDetails() { Description = "Authentication method blocked (0 remaining retries)", Fatal = false });
                        codeDescriptions.Add(0x6984, new ITSOResponseCodeDetails() { Description = "Reference Data Invalidated (Date not within VFR and VUT of key)", Fatal = false });
                        codeDescriptions.Add(0x6A82, new ITSOResponseCodeDetails() { Description = "Reference data not found (Key file not found)", Fatal = false });
                        codeDescriptions.Add(0x6D00, new ITSOResponseCodeDetails() { Description = "INS not supported or invalid", Fatal = false });
                        codeDescriptions.Add(0x6E00, new ITSOResponseCodeDetails() { Description = "CLA not supported", Fatal = false });
                        codeDescriptions.Add(0x6F10, new ITSOResponseCodeDetails() { Description = "ITSOBuffer length error returned: If the value in validLen exceeds the length of the ITSOBuffer", Fatal = false });
                        // The one entry that sets ExceptionMessageToRaise; every other entry
                        // leaves it at 0.
                        codeDescriptions.Add(0x6F35, new ITSOResponseCodeDetails() { Description = "Insufficient remaining value: shall be returned if the additional value added to the IPE subtracted from the exiting REMV# would result in a new REMV# value of less than zero.", Fatal = false, ExceptionMessageToRaise = 7 });
                        codeDescriptions.Add(0x6F36, new ITSOResponseCodeDetails() { Description = "Invalid DTS: Shall be returned if the value stored in the ITSOBuffer is older than the certified date stored in the ISAM Data File", Fatal = false });
                        codeDescriptions.Add(0x6F38, new ITSOResponseCodeDetails() { Description = "Algorithm Not Supported: Shall be returned if the crypto index in the key record is not supported", Fatal = false });
                        codeDescriptions.Add(0x6F39, new ITSOResponseCodeDetails() { Description = "Key Format Error: Shall be returned if the format or length of the key is incorrect for the crypto function referenced in the key record", Fatal = false });
                        codeDescriptions.Add(0x6F70, new ITSOResponseCodeDetails() { Description = "Wrong ISAMID", Fatal = false });
                        codeDescriptions.Add(0x6F71, new ITSOResponseCodeDetails() { Description = "Wrong RND_H: Shall be returned if RND_H in the command data = RND_H of the current Batch Header", Fatal = false });
                        codeDescriptions.Add(0x6F72, new ITSOResponseCodeDetails() { Description = "Maximum Batch Headers already created", Fatal = false });
                        codeDescriptions.Add(0x6F73, new ITSOResponseCodeDetails() { Description = "No transaction messages: shall be returned if STS# equals ETS# in the current Batch Header of this ISAM", Fatal = false });
                        codeDescriptions.Add(0x6F74, new ITSOResponseCodeDetails() { Description = "Maximum Batch Headers: shall be returned if the number of Batch Headers currently stored within the ISAM is equal to or greater than HMAXas stored in the ISAM Configuration table. This error can be cleared by deleting Batch Headers.", Fatal = false });
                        codeDescriptions.Add(0x6F90, new ITSOResponseCodeDetails() { Description = "Incorrect Configuration: Shall be returned if the encryption key cannot be deciphered", Fatal = false });
                        codeDescriptions.Add(0x6F91, new ITSOResponseCodeDetails() { Description = "Data File format incorrect: Shall be returned if the 'Length of Cmd' field for any script APDU in the buffer is outside the range 0x05 to 0xFF, or would result in a read outside the ITSOBuffer", Fatal = false });
                        codeDescriptions.Add(0x6F82, new ITSOResponseCodeDetails() { Description = "Destination ID incorrect: Shall be returned if the destination ID in the data frame does not match that of this ISAM or any group containing this ISAM", Fatal = false });
                        codeDescriptions.Add(0x6C00, new ITSOResponseCodeDetails() { Description = "Wrong Le", Fatal = false });
                        //key not found
                        codeDescriptions.Add(0x6A88, new ITSOResponseCodeDetails() { Description = "Reference data not found (Public Keys not found)", Fatal = false });
                        //Insufficient space
                        codeDescriptions.Add(0x6A84, new ITSOResponseCodeDetails() { Description = "Not enough space", Fatal = false });
                        //X memory sum failure
                        codeDescriptions.Add(0x6402, new ITSOResponseCodeDetails() { Description = "XMEM Memory failure", Fatal = true });
                        //RAM memory corruption between asyncronous operations
                        codeDescriptions.Add(0x6420, new ITSOResponseCodeDetails() { Description = "RAM Memory failure", Fatal = true });
                        //EOF reached
                        codeDescriptions.Add(0x6282, new ITSOResponseCodeDetails() { Description = "End of file reached", Fatal = false });
                        codeDescriptions.Add(0x6982, new ITSOResponseCodeDetails() { Description = "Security Status not satisfied", Fatal = false });
                        //Command incompatible with file organisation: Shall be returned if the new record revision for the record with the matching Index is not higher than the existing record revision
                        codeDescriptions.Add(0x6981, new ITSOResponseCodeDetails() { Description = "Command incompatible with file organisation: Shall be returned if the new record revision for the record with the matching Index is not higher than the existing record revision", Fatal = false });
                        //Temporary error
                        codeDescriptions.Add(0x6300, new ITSOResponseCodeDetails() { Description = "Operation Failed", Fatal = false });
                        //Wrong data
                        codeDescriptions.Add(0x6A80, new ITSOResponseCodeDetails() { Description = "Wrong Data (Offset + Length) > ITSO Buffer length", Fatal = false });
                        //Command not allowed
                        codeDescriptions.Add(0x6985, new ITSOResponseCodeDetails() { Description = "Conditions of use not satisfied. (Invalid Type or invalid SFI)", Fatal = false });
                        //Refernce data not found - SFI already exists
                        codeDescriptions.Add(0x6A89, new ITSOResponseCodeDetails() { Description = "File already exists", Fatal = false });
                        codeDescriptions.Add(0x6A83, new ITSOResponseCodeDetails() { Description = "Record not found", Fatal = false });
                        codeDescriptions.Add(0x6986, new ITSOResponseCodeDetails() { Description = "Command not allowed (no current EF)", Fatal = false });
                        codeDescriptions.Add(0x6381, new ITSOResponseCodeDetails() { Description = "File Full (254 records already appended)", Fatal = false });

                        //Verify failed errors
                        codeDescriptions.Add(0x6281, new ITSOResponseCodeDetails() { Description = "Part of data may be corrupted", Fatal = false });

                        // Adds 0x63C0 to 0x63C9, where the low digit is the retry count: 0x63C3
                        // reads "Verification failed, 3 tries remaining". The ResponseCode set
                        // here is overwritten with the same value by the loop below.
                        for (int i = 0; i < 10; i++)
                            codeDescriptions.Add((ushort)(0x63C0 + i), new ITSOResponseCodeDetails() { ResponseCode = (ushort)(0x63C0 + i), Description = "Verification failed, " + i + " tries remaining", Fatal = false });

                        // Copies each key into its entry's ResponseCode, so the entries above do
                        // not repeat the code, and the field always matches the key it is stored
                        // under.
                        foreach (var codeDescription in codeDescriptions)
                            codeDescription.Value.ResponseCode = codeDescription.Key;

                        _itsoResponseCodeDetailsList = codeDescriptions;

                        return _itsoResponseCodeDetailsList;
                    }
                }
            }
        }

        //Converts numbers of days since the 1st January 1997 to a .NET DateTime format
        public static DateTime? ITSODateToDateTime(UInt16 itsoDate)
        {
            // Zero means "no date" and maps to null; DateTimeToITSODate maps null back to 0, so
            // the empty value survives a round trip.
            if (itsoDate == 0)
                return null;

            // A value of 1 gives the day after the epoch; the largest value, 65535, lands about
            // 179 years later, in 2176.
            return (new DateTime(1997, 1, 1)).AddDays(itsoDate);
        }

        //Converts a .NET DateTime to ITSO Date format
        public static UInt16 DateTimeToITSODate(DateTime? date)
        {
            // Null, DateTime.MaxValue and any date before the epoch all encode as 0, the same
            // value that decodes to null.
            if (date == null || date == DateTime.MaxValue || date.Value < new DateTime(1997, 1, 1))
                return 0;

            // TotalDays includes the time of day as a fraction, and the cast truncates it, so any
            // moment on the fifth day after the epoch gives 5.
            return (UInt16)(date.Value - new DateTime(1997, 1, 1)).TotalDays;
        }

        //Converts numbers of minutes since the 1st January 1997 to a .NET DateTime format
        public static DateTime DTSToDateTime(UInt32 dts)
        {
            // A value of 1440 gives midnight at the start of the day after the epoch.
            return (new DateTime(1997, 1, 1)).AddMinutes(dts);
        }

        //Converts a .NET DateTime to ITSO DTS format
        public static UInt32 DateTimeToDTS(DateTime date)
        {
            // Floor drops the seconds, so 1 minute 59 seconds after the epoch gives 1.
            return (UInt32)Math.Floor((date - new DateTime(1997, 1, 1)).TotalMinutes);
        }

        //Converts a time in a .NET DateTime to the TIME value used by the ITSO API
        public static UInt16 DateTimeToITSOTime(DateTime date)
        {
            // Minutes since midnight, 0 to 1439, with the date part discarded; 13:45:30 gives 13 ×
            // 60 + 45 = 825.
            return (UInt16)Math.Floor(date.TimeOfDay.TotalMinutes);
        }

        //Converts a time in the TIME value used by the ITSO API and converts it into a proper DateTime
        public static DateTime ITSOTimeToDateTime(UInt16 time)
        {
            // A TIME value carries no date, so a fixed placeholder day holds it and only the time
            // of day in the result reflects the input. Values of 1440 or more move into the
            // following days.
            DateTime emptyDate = new DateTime(2000, 1, 1, 0, 0, 0, 0);

            return emptyDate.AddMinutes(time);
        }

        //Converts numbers of days expressed in a DateF format as defined in ISO7816-8 into a .NET DateTime format
        public static DateTime? DateFToDateTime(UInt32 date)
        {
            //The PICC clock hasn't been set
            if (date == 0)
                return null;

            // Each nibble holds one decimal digit, so 0x12340506 formats as "12340506" and splits
            // into year 1234, month 05, day 06.
            string dateString = date.ToString("X8");
            // int.Parse throws FormatException if any nibble is A–F, and the DateTime constructor
            // throws when the month or day is out of range, such as 00 or 13.
            int year = int.Parse(dateString.Substring(0, 4));
            int month = int.Parse(dateString.Substring(4, 2));
            int day = int.Parse(dateString.Substring(6, 2));

            return new DateTime(year, month, day);
        }

        //Converts a .NET DateTime to Date + format as defined in ISO7810-8
        public static uint DateTimeToDateF(DateTime? date)
        {
            if (date == null)
                return 0;

            // Inverse of DateFToDateTime: the decimal digit string is parsed as hex so that each
            // digit fills one nibble; year 1234, month 5, day 6 becomes 0x12340506.
            string strDate = date.Value.ToString("yyyyMMdd");

            return uint.Parse(strDate, System.Globalization.NumberStyles.HexNumber);

        }

        //Maps an ITSO API response code to the corresponding description
        public static ITSOResponseCodeDetails GetITSOResponseCodeDetails(ushort responseCode)
        {
            ITSOResponseCodeDetails itsoDescription = null;

            // Reading the property here builds the shared table if this is the first lookup.
            if (ITSOResponseCodeDetailsList.ContainsKey(responseCode))
            {
                itsoDescription = ITSOResponseCodeDetailsList[responseCode];
            }

            // Codes outside the table get a new non-fatal entry on each call, with the code as
            // four upper-case hex digits; 0x6A81 gives "Unknown ITSO Exception: 6A81".
            if (itsoDescription == null)
            {
                return new ITSOResponseCodeDetails() { ResponseCode=responseCode, Description = "Unknown ITSO Exception: " + responseCode.ToString("X4"), Fatal = false };
            }

            return itsoDescription;
        }

        //Interface to get descriptions of ITSO response codes
        public static string APDUResponseCodeToDescription(UInt16 responseCode)
        {
            //Get the details
            ITSOResponseCodeDetails details = GetITSOResponseCodeDetails(responseCode);

            // Never null, because unknown codes still receive the fallback text.
            return details.Description;
        }
    }
}
