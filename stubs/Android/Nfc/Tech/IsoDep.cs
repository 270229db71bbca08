// Stand-in for the Android host (not Android's code).
using System;

namespace Android.Nfc.Tech
{
    public sealed class IsoDep
    {
        private readonly Tag _tag;
        private bool _connected;

        private IsoDep(Tag tag)
        {
            _tag = tag;
        }

        public static IsoDep Get(Tag tag) => tag == null ? null : new IsoDep(tag);

        public bool IsConnected => _connected && !_tag.Removed;

        public void Connect()
        {
            if (_tag.Removed)
                throw new TagLostException();
            _connected = true;
        }

        public void Close() => _connected = false;

        public byte[] Transceive(byte[] data)
        {
            if (!_connected && !_tag.Removed)
                throw new InvalidOperationException("Call connect() first!");
            return _tag.Transceive(data);
        }
    }
}
