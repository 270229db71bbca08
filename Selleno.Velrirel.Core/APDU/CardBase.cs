using System;
using System.Collections.Generic;

namespace Selleno.Velrirel.Core.APDU
{
    /// <summary>
    /// Base of every card reader: the ICard operations, the reader's name, connection state and
    /// protocol, and the card type last detected on it.
    /// </summary>
    public abstract class CardBase : ICard, IDisposable
    {
        /// <summary>
        /// PC/SC attribute holding the ATR of the card in the field.
        /// </summary>
        public const uint SCARD_ATTR_ATR_STRING = 0x00090303;

        public List<string> _commandsLog = new List<string>();

        public string ReaderName { get; protected set; }
        public bool IsConnected { get; protected set; }
        public PROTOCOL Protocol { get; protected set; }
        public CardType CardType { get; set; }

        public abstract string[] ListReaders();
        public abstract void Connect(string Reader, SHARE ShareMode, PROTOCOL PreferredProtocols);
        public abstract void Disconnect(DISCONNECT Disposition);
        public abstract InternalAPDUResponse Transmit(InternalAPDUCommand ApduCmd);
        public abstract void BeginTransaction();
        public abstract void EndTransaction(DISCONNECT Disposition);
        public abstract byte[] GetAttribute(uint AttribId);

        protected abstract void RunCardDetection(object Reader);

        /// <summary>
        /// The ATR of the card in the field, read from the reader's ATR attribute.
        /// </summary>
        public virtual byte[] GetATR()
        {
            return GetAttribute(SCARD_ATTR_ATR_STRING);
        }

        public abstract void Dispose(bool disposing);

        public abstract void Dispose();
    }
}
