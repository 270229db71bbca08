// Stand-in for the Android host (not Android's code).
namespace Android.Nfc
{
    /// <summary>
    /// A tapped card: a stand-in DESFire card read from a card file. Once removed, every exchange
    /// throws TagLostException.
    /// </summary>
    public sealed class Tag
    {
        private readonly DesfireCard _card;
        private int _answered;

        private Tag(DesfireCard card)
        {
            _card = card;
        }

        /// <summary>A tag holding the card described by the card file (format: README "Stand-ins").</summary>
        public static Tag FromCardFile(string path) => new Tag(DesfireCard.Load(path));

        public bool Removed { get; private set; }

        /// <summary>When set, the card is taken away once it has answered this many commands.</summary>
        public int? RemoveAfter { get; set; }

        /// <summary>Takes the card away from the phone.</summary>
        public void Remove() => Removed = true;

        internal byte[] Transceive(byte[] data)
        {
            lock (_card)
            {
                if (_answered >= RemoveAfter)
                    Removed = true;
                if (Removed)
                    throw new TagLostException();
                _answered++;
                return _card.Transceive(data);
            }
        }
    }
}
