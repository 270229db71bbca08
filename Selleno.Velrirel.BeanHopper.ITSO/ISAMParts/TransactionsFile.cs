/*
 * Splits an ISAM transactions file into TransactionRecord objects, each stored as a two-byte
 * big-endian length followed by that many bytes.
 */
using System;
using System.Collections.Generic;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class TransactionsFile
    {
        public List<TransactionRecord> Transactions { get; set; }

        public TransactionsFile()
        {
            this.Transactions = new List<TransactionRecord>();
        }

        public TransactionsFile(byte[] data)
        {
            this.Transactions = new List<TransactionRecord>();

            uint pos = 0;

            while (data.Length >= pos + 2)
            {
                // Bytes 0x00 0x1A give a 26-byte record. A zero length ends parsing early, as does
                // having fewer than two bytes left.
                ushort len = (ushort)((data[pos] << 8) + data[pos + 1]);
                
                if (len == 0)
                    return;
                
                pos += 2;

                // A record whose length runs past the end of the data throws rather than being
                // truncated.
                if (data.Length < pos + len)
                    throw new Exception("Unexpected end of data in ISAM transactions file");

                byte[] trans = new byte[len];
                System.Array.Copy(data, pos, trans, 0, len);
                this.Transactions.Add(new TransactionRecord(trans, null));
                pos += len;
            }
        }
    }
}
