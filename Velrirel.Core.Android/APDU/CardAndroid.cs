/*
 * Adapts an Android NFC tag to the card interface of the base class, so code written for PC
 * readers can talk to a phone-held card. One shared instance is created lazily, and AttachToTag
 * must be called with each new tag before Connect or Transmit, since both use the IsoDep it
 * stores. Transmit blocks until the background exchange from the IsoDep extension completes.
 * Disconnect and both dispose paths close and drop the tag. The reader list is a single fixed
 * name, and the transaction, attribute and detection members do nothing.
 */
using System;
using Selleno.Velrirel.Core.APDU;
using Android.Nfc;
using Android.Nfc.Tech;

namespace Velrirel.Core.Android.APDU
{
    public class CardAndroid : CardBase
    {
        // begin singleton
        private static CardAndroid _staticInstance = null;
        private static object _lock = new object();

        /// <summary>
        /// The first null check skips the lock once the instance exists; the second, inside the
        /// lock, stops two threads that both saw null from each creating an instance.
        /// </summary>
        public static CardAndroid StaticInstance
        {
            get
            {
                if (_staticInstance != null)
                {
                    return _staticInstance;
                }

                lock (_lock)
                {
                    if (_staticInstance != null)
                    {
                        return _staticInstance;
                    }
                    else
                    {
                        _staticInstance = new CardAndroid();
                        return _staticInstance;
                    }
                }
            }
        }
        // end singleton

        public async void AttachToTag(Tag tag)
        {
            // Only wraps the tag as ISO-DEP without connecting it; IsoDep.Get gives null for a tag
            // lacking that technology.
            _currentTag = IsoDep.Get(tag);
        }

        #region IDisposable Membres

        /// <summary>
        /// The disposing flag is not consulted, so the finalizer path also closes the tag.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            Disconnect(DISCONNECT.Eject);
        }

        public override void Dispose()
        {
            Dispose(true);
        }

        #endregion

        ~CardAndroid()
        {
            Dispose(false);
        }

        public override string[] ListReaders()
        {
            return new[] { "Android" };
        }

        public override void Connect(string Reader, SHARE ShareMode, PROTOCOL PreferredProtocols)
        {
            // Reader name, share mode and protocols are ignored; an already connected tag is left
            // as is.
            if (!_currentTag.IsConnected)
            {
                _currentTag.Connect();
            }
        }

        public override void Disconnect(DISCONNECT Disposition)
        {
            if (_currentTag != null)
            {
                if (_currentTag.IsConnected)
                {
                    _currentTag.Close();
                }
            }
            // Cleared even when the tag was not connected, so another AttachToTag is needed before
            // the next Connect.
            _currentTag = null;
        }

        public override InternalAPDUResponse Transmit(InternalAPDUCommand ApduCmd)
        {
            // Waits on the background send; the result is null if the tag was lost or closed.
            return _currentTag.SendCommandAsync(ApduCmd).Result;
        }

        public override void BeginTransaction()
        {
        }

        public override void EndTransaction(DISCONNECT Disposition)
        {
        }

        public override byte[] GetAttribute(uint AttribId)
        {
            return null;
        }

        private IsoDep _currentTag;
        private Ndef _currentNdef;

        protected override void RunCardDetection(object Reader)
        {
        }

        /// <summary>
        /// Returns the same bytes for every tag rather than anything read from it.
        /// </summary>
        public override byte[] GetATR()
        {
            return new byte[]{0x3b,0x81,0x80,0x01,0x80,0x80};
        }
    }
}
