/*
 * Keeps an in-memory, lock-guarded store of RSA public and private keys, loaded from the database
 * through KeyFactory, from Nero-supplied keys or from a KeyList. Public keys are matched by Id and
 * KeyType. Private keys are replaced by KeyType alone, so each adding path leaves at most one
 * private key per type. Where both locks are taken, _publicKeys is locked before PrivateKeys. A
 * failed public key lookup, or a reset after the API URL changes, sets KeysNeedUpdatingFromNero.
 * Default permission keys are created lazily with a double-checked lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Common.Logging;
using Selleno.Velrirel.BeanHopper.Data;
using Selleno.Velrirel.BeanHopper.VelrirelServiceClasses.API;

namespace Selleno.Velrirel.BeanHopper.Repositories
{
    public static class RSAKeyRepository
    {
        #region Fields

        public static bool IsNeroContext;
        private const int MinutesBetweenCallsToNero = 5;
        /// <summary>
        /// Also serves as its own lock. Every add first removes any key of the same KeyType.
        /// </summary>
        private static readonly List<PrivateKey> PrivateKeys = new List<PrivateKey>();
        /// <summary>
        /// Serves as the outer lock for resets and bulk loads, as well as guarding this list.
        /// </summary>
        private static readonly List<PublicKey> _publicKeys = new List<PublicKey>();
        private static readonly ILog Log = LogManager.GetLogger(typeof(RSAKeyRepository));
        private static DateTime _lastRequest = DateTime.MinValue;
        private static bool _keysNeedUpdatingFromNero;
        private static DateTimeOffset? LastModifiedDate;
        private static PublicKey _defaultBaristaPermissions = null;
        private static PublicKey _defaultBeanHopperPermissions = null;

        /// <summary>
        /// Holds the API URL and mode id and performs all database reads and writes. Assigning a
        /// new factory does not reload any keys.
        /// </summary>
        public static IPublicKeyFactory KeyFactory = new BeanHopperPublicKeyFactory();

        #endregion

        #region Properties

        /// <summary>
        /// A URL that does not end in "/" gets one appended; a URL that already ends in one is
        /// returned unchanged. A null URL would throw on EndsWith.
        /// </summary>
        public static string VelrirelApiUrl
        {
            get
            {
                var url = KeyFactory.VelrirelApiUrl;
                if (!url.EndsWith("/"))
                {
                    url += "/";
                }
                return url;
            }
            // Every assignment, even of the same URL, clears both key lists and reloads them from
            // the database.
            set
            {
                KeyFactory.VelrirelApiUrl = value;
                ResetAllKeys();
            }
        }


        /// <summary>
        /// The reload happens under the same _publicKeys lock as the clear, so PublicKeys callers
        /// never see an empty list partway through. The private key getters lock only PrivateKeys,
        /// so between the clear and the reload they can return null.
        /// </summary>
        public static void ResetAllKeys()
        {
            lock (_publicKeys)
            {
                _lastRequest = DateTime.MinValue;
                lock (PrivateKeys)
                {
                    PrivateKeys.Clear();
                }
                _publicKeys.Clear();
                LoadAllKeysFromDatabase();
                KeysNeedUpdatingFromNero = true;
            }
        }

        /// <summary>
        /// Gets or sets the secure site mode.
        /// </summary>
        /// <value>
        /// The secure site mode.
        /// </value>
        public static VelrirelModeEnum VelrirelMode
        {
            // The byte id is parsed through its numeric string. Enum.Parse accepts any number this
            // way, so an id with no named member still yields an enum value.
            get
            {
                return (VelrirelModeEnum)Enum.Parse(typeof(VelrirelModeEnum), VelrirelModeId.ToString());
            }
            set
            {
                // Setting the current mode returns early, with no logging or locking. A change
                // stores only the new id and does not reload any keys.
                if (KeyFactory.VelrirelModeId == (byte)value)
                {
                    return;
                }
                lock (_publicKeys)
                {
                    Log.Info("Changing RSAKey mode to " + value.ToString());
                    KeyFactory.VelrirelModeId = (byte)value;
                }
            }
        }


        public static byte VelrirelModeId
        {
            get
            {
                return KeyFactory.VelrirelModeId;
            }
            set
            {
                // Goes through VelrirelMode, so the same-mode check and the logging apply here
                // too.
                VelrirelMode = (VelrirelModeEnum)Enum.Parse(typeof(VelrirelModeEnum), value.ToString());
            }
        }

        /// <summary>
        /// Returns a new list copied under the lock, so changes to that list do not affect the
        /// repository. The key objects themselves are shared, not copied.
        /// </summary>
        public static List<PublicKey> PublicKeys
        {
            get
            {
                lock (_publicKeys)
                {
                    return _publicKeys.ToList();
                }
            }
        }

        public static RSACryptoServiceProvider LocalBaristaPrivateKeyProvider
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the local Barista private key (for digital signatures).
        /// <para>Warning: don't change these permissions unless you know what you're doing!</para>
        /// </summary>
        /// <value>
        /// The barista private key.
        /// </value>
        public static PrivateKey LocalBaristaPrivateKey
        {
            get
            {
                if (PrivateKeys == null)
                {
                    return null;
                }
                lock (PrivateKeys)
                {
                    // Returns the first Barista key. The adding paths keep at most one per type,
                    // so there is normally a single match.
                    return PrivateKeys.FirstOrDefault(x => x.KeyType == KeyType.Barista);
                }
            }
        }

        public static RSACryptoServiceProvider LocalBeanHopperPrivateKeyProvider
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the local bean hopper private key (for digital signatures).
        /// <para>Warning: don't change these permissions unless you know what you're doing!</para>
        /// </summary>
        /// <value>
        /// The bean hopper private key.
        /// </value>
        public static PrivateKey LocalBeanHopperPrivateKey
        {
            get
            {
                if (PrivateKeys == null)
                {
                    return null;
                }
                lock (PrivateKeys)
                {
                    return PrivateKeys.FirstOrDefault(x => x.KeyType == KeyType.BeanHopper);
                }
            }
        }
        #endregion

        #region Velrirel Key Services

        /// <summary>
        /// Merges the database keys into memory without clearing first; ResetAllKeys does the
        /// clearing. Only objects whose runtime type is exactly PublicKey go to the public list,
        /// and every other key takes the private branch. A private key replaces any in-memory key
        /// of its KeyType regardless of Id, so the last such key in allKeys wins. An empty result
        /// only logs a warning.
        /// </summary>
        public static void LoadAllKeysFromDatabase()
        {
            var allKeys = KeyFactory.GetAllKeysFromDatabase();
            if (allKeys.Count == 0)
            {
                Log.Warn("There were no RSA keys in the local database");
            }
            lock (_publicKeys)
            {
                foreach (var key in allKeys)
                {
                    if (key.GetType() == typeof(PublicKey))
                    {
                        var pubKey = key as PublicKey; var existing = _publicKeys.FirstOrDefault(x => x.Id == key.Id && x.KeyType == key.KeyType);
                        if (existing != null)
                        {
                            _publicKeys.Remove(existing);
                        }
                        _publicKeys.Add(pubKey);
                    }
                    else
                    {
                        lock (PrivateKeys)
                        {
                            PrivateKeys.RemoveAll(x => x.KeyType == key.KeyType);
                            PrivateKeys.Add(key as PrivateKey);
                        }
                    }
                }
            }
            if (PrivateKeys == null)
            {
                Log.Warn("There was no Private Key in the database");
            }
        }

        /// <summary>
        /// The database save runs first, so if it throws, the in-memory list is left unchanged.
        /// </summary>
        public static void SavePrivateKey(PrivateKey key, byte velrirelModeId)
        {
            KeyFactory.SaveKeyToDatabase(key, velrirelModeId);
            lock (PrivateKeys)
            {
                PrivateKeys.RemoveAll(x => x.KeyType == key.KeyType);
                PrivateKeys.Add(key);
            }
        }


        public class PrivateKeyNotFoundException : Exception
        {
            public PrivateKeyNotFoundException(string str)
                : base(str)
            {
            }
        }
        public class PrivateKeyWrongPasswordException : Exception
        {
            public PrivateKeyWrongPasswordException(string str)
                : base(str)
            {
            }
        }
        public class PrivateKeyNotPendingException : Exception
        {
            public PrivateKeyNotPendingException(string str)
                : base(str)
            {
            }
        }

        public static void LoadPrivateKeyFromXml(int id, KeyType certType, string xml, int permissions)
        {
        }

        /// <summary>
        /// A typeId of 1 maps to BeanHopper and every other value maps to Barista. Unlike the
        /// overload below, this one does not save the key to the database.
        /// </summary>
        public static void LoadPublicKeyFromNero(byte typeId, int id, string publicKeyXml, int permissions)
        {
            lock (_publicKeys)
            {
                var key = new PublicKey((typeId == 1 ? KeyType.BeanHopper : KeyType.Barista), id, publicKeyXml, permissions);
                // An existing key of the same Id and KeyType is replaced.
                var match = _publicKeys.FirstOrDefault(x => x.Id == id && x.KeyType == key.KeyType);
                if (match != null)
                {
                    _publicKeys.Remove(match);
                }
                _publicKeys.Add(key);
            }
        }

        /// <summary>
        /// Memory is updated under the lock, and the database save runs after the lock is released.
        /// </summary>
        public static void LoadPublicKeyFromNero(PublicKey key, byte velrirelModeId)
        {
            lock (_publicKeys)
            {
                var match = _publicKeys.FirstOrDefault(x => x.Id == key.Id && x.KeyType == key.KeyType);
                if (match != null)
                {
                    Log.DebugFormat("Replacing key information for previously known key {0} of type {1}", key.Id, key.KeyType.ToString());
                    _publicKeys.Remove(match);
                }
                _publicKeys.Add(key);
            }
            KeyFactory.SaveKeyToDatabase(key, velrirelModeId);
        }



        /// <summary>
        /// A plain field with no lock. It is set to true by ResetAllKeys and by a failed GetKey
        /// lookup.
        /// </summary>
        public static bool KeysNeedUpdatingFromNero { get { return _keysNeedUpdatingFromNero; } set { _keysNeedUpdatingFromNero = value; } }
        public static DateTime? LastKeyUpdate { get; private set; }

        private static void LoadAllPublicKeysFromNeroInternal()
        {
        }
        #endregion

        #region Get Keys

        public static RSACryptoServiceProvider GetRSAProviderForBaristaId(int id) { return null; }

        /// <summary>
        /// Created once with Id 0 and then reused. Every caller gets the same instance, so a change
        /// to its properties is seen by all of them.
        /// </summary>
        public static PublicKey DefaultBaristaPermissions
        {
            get
            {
                if (_defaultBaristaPermissions != null)
                {
                    return _defaultBaristaPermissions;
                }
                lock (typeof(RSAKeyRepository))
                {
                    if (_defaultBaristaPermissions != null)
                    {
                        return _defaultBaristaPermissions;
                    }
                    _defaultBaristaPermissions = GetDefaultBaristaPermissions(0);
                    return _defaultBaristaPermissions;
                }
            }
        }

        /// <summary>
        /// Builds a new key on every call, with empty key XML, a permissions value of 7 and the key
        /// marked as an unknown certificate.
        /// </summary>
        public static PublicKey GetDefaultBaristaPermissions(int baristaId)
        {
            return new PublicKey(KeyType.Barista, baristaId, "", 7) { UnknownCertificate = true, SoftwareVersion = "Unknown" };
        }

        public static PublicKey DefaultBeanHopperPermissions
        {
            get
            {
                if (_defaultBeanHopperPermissions != null)
                {
                    return _defaultBeanHopperPermissions;
                }
                lock (typeof(RSAKeyRepository))
                {
                    if (_defaultBeanHopperPermissions != null)
                    {
                        return _defaultBeanHopperPermissions;
                    }
                    _defaultBeanHopperPermissions = GetDefaultBeanHopperPermissions(0);
                    return _defaultBeanHopperPermissions;
                }
            }
        }

        public static PublicKey GetDefaultBeanHopperPermissions(int beanHopperId)
        {
            return new PublicKey(KeyType.BeanHopper, beanHopperId, "", 7) { UnknownCertificate = true, SoftwareVersion = "Unknown" };
        }

        /// <summary>
        /// Gets the bean hopper id.
        /// </summary>
        /// <value>
        /// The bean hopper id.
        /// </value>
        public static int BeanHopperId
        {
            // Returns 0 when no BeanHopper private key is loaded.
            get
            {
                var key = LocalBeanHopperPrivateKey;
                if (key != null)
                {
                    return key.Id;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets the barista id.
        /// </summary>
        /// <value>
        /// The barista id.
        /// </value>
        public static int BaristaId
        {
            get
            {
                var key = LocalBaristaPrivateKey;
                if (key != null)
                {
                    return key.Id;
                }
                return 0;
            }
        }


        /// <summary>
        /// A null list of either kind is skipped, and a null keyList throws. Public keys replace
        /// those with the same Id and KeyType; private keys replace any key of the same KeyType, so
        /// the last one of a type in the list wins. Nothing is saved to the database.
        /// </summary>
        public static void LoadKeys(KeyList keyList)
        {
            lock (_publicKeys)
            {
                if (keyList.PublicKeyList != null)
                {
                    foreach (var key in keyList.PublicKeyList)
                    {
                        var existing = _publicKeys.FirstOrDefault(x => x.Id == key.Id && x.KeyType == key.KeyType);
                        if (existing != null)
                        {
                            _publicKeys.Remove(existing);
                        }
                        _publicKeys.Add(key);
                    }
                }
                if (keyList.PrivateKeyList != null)
                {
                    lock (PrivateKeys)
                    {
                        foreach (var key in keyList.PrivateKeyList)
                        {
                            PrivateKeys.RemoveAll(x => x.KeyType == key.KeyType);
                            PrivateKeys.Add(key);
                        }
                    }
                }
            }
        }





        public static RSACryptoServiceProvider GetRSAProviderForBeanHopperId(int id) { return null; }

        #endregion

        /// <summary>
        /// A miss returns null and sets KeysNeedUpdatingFromNero. A hit leaves the flag unchanged.
        /// </summary>
        public static PublicKey GetKey(KeyType certType, int certId)
        {
            lock (_publicKeys)
            {
                var key = _publicKeys.FirstOrDefault(x => x.KeyType == certType && x.Id == certId);
                if (key == null)
                {
                    KeysNeedUpdatingFromNero = true;
                }
                return key;
            }
        }
    }
}
