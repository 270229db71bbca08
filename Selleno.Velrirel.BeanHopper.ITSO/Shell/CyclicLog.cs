/*
 * Parses raw bytes into a cyclic log of at most four transient tickets, each read from its own
 * fixed-size slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Selleno.Velrirel.Core.Helpers;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell
{
    public class CyclicLog
    {
        /// <summary>
        /// Transient tickets, a maximum of four, which form the cyclic log.
        /// </summary>
        public TransientTicket[] TransientTickets { get; set; }

        public CyclicLog() 
        { 
        }

        public CyclicLog(byte[] bytes)
        {
            List<TransientTicket> Tickets = new List<TransientTicket>();

            using (BitStream stream = new BitStream(bytes))
            {
                stream.Position = 0;
                // Stops after four tickets or at the end of the stream, so empty input gives an
                // empty array.
                while (stream.Position < stream.Length && Tickets.Count < 4)
                {
                    // Jumps to each slot start however far the previous read advanced; for
                    // example, the third ticket starts at 2*48*8 = 768.
                    stream.Position = Tickets.Count * 48 * 8;

                    Tickets.Add(TransientTicket.ReadFromBitStream(stream));
                }
            }

            TransientTickets = Tickets.ToArray();
        }

    }
}
