/*
 * Defines an exception for when a method needs a Bean Hopper with ISAMs but none is available, and
 * it always reports fixed guidance text.
 */
using System;

namespace Selleno.Velrirel.Barista
{
    /// <summary>
    /// Exception to be thrown when no Bean Hoppers are available.
    /// </summary>
    public class BaristaNoBeanHoppersException : Exception
    {
        private const string Title = "Barista Exception - No Bean Hoppers Available";
        private const string GeneralText = "The requested method requires the service of a Bean Hopper with ISAMs but none were available. " +
                                       "Check the Barista configuration and the status of the network connection to any associated Bean Hoppers.";
        /// <summary>
        /// The override ignores any message held by the base class, so every instance reports the
        /// same text.
        /// </summary>
        public override string Message
        {
            get
            {
                return GeneralText;
            }
        }
    }
}
