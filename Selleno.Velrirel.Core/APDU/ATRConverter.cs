namespace Selleno.Velrirel.Core.APDU
{
    /// <summary>
    /// Tells the card type from the ATR a contactless reader reports: the DESFire ATR, or the
    /// PC/SC part 3 storage card ATR with its card name bytes.
    /// </summary>
    public class ATRConverter
    {
        static readonly byte[] DesfireATR = { 0x3B, 0x81, 0x80, 0x01, 0x80, 0x80 };
        static readonly byte[] StorageCardATRHeader = { 0x3B, 0x8F, 0x80, 0x01, 0x80, 0x4F, 0x0C, 0xA0, 0x00, 0x00, 0x03, 0x06 };

        public ATRConverter(byte[] atr)
        {
            if (atr == null)
                return;

            if (Helpers.ByteArrayHelper.Compare(atr, DesfireATR) == 0)
                CardType = CardType.MIFAREDesfire;
            else if (atr.Length >= 15 && Helpers.ByteArrayHelper.Compare(atr, 0, StorageCardATRHeader, 0, StorageCardATRHeader.Length) == 0)
            {
                switch ((atr[13] << 8) | atr[14])
                {
                    case 0x0001: CardType = CardType.MIFAREClassic1K; break;
                    case 0x0002: CardType = CardType.MIFAREClassic4K; break;
                    case 0x0003: CardType = CardType.MIFAREUltralight; break;
                }
            }
        }

        public CardType CardType { get; private set; }

        public bool CardFound
        {
            get { return CardType != CardType.Unknown; }
        }
    }
}
