/*
 * Signals that card media is full, recording whether directory space or value group space ran out;
 * both flags read one stored bool, so they are always opposites.
 */
using System;

namespace Selleno.Velrirel.BeanHopper.ITSO
{
    public class CardMediaFullException : Exception
    {
        public bool NoValueGroupSpace { get; set; }
        public bool NoDirectorySpace { get { return !NoValueGroupSpace; } set { NoValueGroupSpace = !value; } }


        /// <summary>
        /// The default true gives the directory space message.
        /// </summary>
        public CardMediaFullException(bool noDirectorySpace = true)
            : base("No room on card media out of " + (noDirectorySpace ? "directory space" : "value group space"))
        {
            NoDirectorySpace = noDirectorySpace;
        }
        
        public CardMediaFullException(string message, bool noDirectorySpace = true)
            : base(message)
        {
            NoDirectorySpace = noDirectorySpace;
        }

    }
}
