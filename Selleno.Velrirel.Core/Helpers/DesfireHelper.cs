using System;
using System.Linq;
using System.Text;
using Selleno.Velrirel.Core;
using Selleno.Velrirel.Core.APDU;
using System.IO;
using System.Security.Cryptography;
using System.Reflection;

namespace Selleno.Velrirel.Core.Helpers
{
    public class DesfireHelper
    {
        private byte[] _rndA;
        private byte[] _rndB;
        private byte[] _key;
        public byte[] SessionKey;

        CardBase _cardReader;

        /// <summary>
        /// Calculate the standard ISO14443 A CRC
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static UInt16 CalcIso14443ACrc(byte[] data)
        {
            UInt16 wCrc = 0x6363;

            foreach (byte b in data)
            {
                byte ch = (byte)(b ^ (byte)(wCrc & 0x00FF));
                ch = (byte)(ch ^ (ch << 4));
                wCrc = (UInt16)((wCrc >> 8) ^ ((UInt16)ch << 8) ^ ((UInt16)ch << 3) ^ ((UInt16)ch >> 4));
            }

            return (UInt16)(((wCrc & 0xFF) << 8) + (wCrc >> 8));
        }


        public DesfireHelper(CardBase cardReader)
        {
            _cardReader = cardReader;
        }

        public DesfireHelper()
        {
            _cardReader = null;
        }

        #region ExternalAuthenticate

        public InternalAPDUResponse Authenticate(byte keyNumber, byte[] key)
        {
            // 90 0A 00 00 01 [keyNo] 00

            var validationResult = _cardReader.Transmit(new InternalAPDUCommand(0x90, 0x0A, 0x00, 0x00, new[] { keyNumber }) { DummyBuffer = true, StopOn0xAF = true });

            //Return ASAP on error
            if (validationResult.Status != 0x91AF)
                return validationResult;

            //Extract the encrypted RND_B
            var eRndB = validationResult.Data;

            //Calculate the ext auth command
            var authCommand = GenerateExtAuth(eRndB, key);

            validationResult = _cardReader.Transmit(authCommand);
            if (validationResult.Status != 0x9100)
                return validationResult;

            else if (!VerifyRndA(validationResult.Data))
            {
                throw new Exception("Authenticating on card media resulted in PICC returning different RND_A");
            }
            return validationResult;
        }

        public bool VerifyRndA(byte[] rndAdata)
        {
            bool use3k3des = _key.Length == 16 && ByteArrayHelper.Compare(_key, 0, _key, 8, 8) != 0;
            byte[] decryptedRndA;
            if (use3k3des)
            {
                decryptedRndA = ByteArrayHelper.RotateRight(TripleDesDecryptCBC(rndAdata, _key), 1);
            }
            else
            {
                decryptedRndA = ByteArrayHelper.RotateRight(DesDecryptCBC(rndAdata, _key), 1);
            }

            //Verify whether RND_A is the same
            if (ByteArrayHelper.Compare(decryptedRndA, _rndA) != 0)
                return false;
            return true;
        }

        /// <summary>
        /// Decrypt data with Desfire method. DES, key must be 8 bytes long
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static byte[] DesDecryptCBCSend(byte[] data, byte[] key)
        {
            int offset = 0;
            byte[] IV = new byte[8];

            using (MemoryStream stream = new MemoryStream())
            {
                for (; offset < data.Length; offset += 8)
                {
                    byte[] block = new byte[8];

                    //Split the next block
                    Array.Copy(data, offset, block, 0, 8);

                    //Xor with IV
                    for (int IVindex = 0; IVindex < 8; IVindex++)
                        block[IVindex] ^= IV[IVindex];

                    //Encrypt the block
                    IV = DesDecryptCBC(block, key);

                    //Write to stream
                    stream.Write(IV, 0, 8);
                }
                return stream.ToArray();
            }
        }
#endregion

        #region DES

        /// <summary>
        /// Decrypt data with Desfire method. DES, key must be 8 bytes long
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static byte[] DesDecryptCBC(byte[] data, byte[] key)
        {
            if (key.Length != 8 && key.Length != 16)
                throw new NotSupportedException("The key length must be 8 bytes long");

            if (key.Length == 16)
            {
                if (ByteArrayHelper.Compare(key, 0, key, 8, 8) != 0)
                    throw new NotSupportedException("The key length must be 8 bytes long or the same key duplicated to form a 16 byte key");

                key = ByteArrayHelper.TrimEnd(key, 8);
            }

            using (DES tdes = DES.Create())
            {
                tdes.Mode = CipherMode.CBC;

                //We need no IV
                byte[] IV = key;

                byte[] roll_IV = new byte[8];

                //A hack to execute a protected function
                DES prov = tdes;

                // CreateTransformCore(mode, padding, key, iv, blockSize, feedbackSize, paddingSize, encrypting) skips the weak key check
                MethodInfo info = prov.GetType().GetMethod("CreateTransformCore", BindingFlags.Static | BindingFlags.NonPublic);

                object[] parameters = { prov.Mode, prov.Padding, IV, roll_IV, 8, prov.FeedbackSize / 8, 8, false };

                ICryptoTransform trans = info.Invoke(null, parameters) as ICryptoTransform;

                byte[] temp_data = new byte[8];
                int offset = 0;

                using (MemoryStream stream = new MemoryStream())
                {
                    for(; offset < data.Length; offset += 8)
                    {
                        trans.TransformBlock(data, offset, 8, temp_data, 0);
                        if(offset > 0)
                            stream.Write(temp_data, 0, 8);
                    }

                    //Apply IV
                    trans.TransformBlock(roll_IV, 0, 8, temp_data, 0);
                    stream.Write(temp_data, 0, 8);

                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Decrypt data with Desfire method. 3*DES, key must be 16 bytes long
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static byte[] TripleDesDecryptCBCSend(byte[] data, byte[] key)
        {
            int offset = 0;
            byte[] IV = new byte[8];

            using (MemoryStream stream = new MemoryStream())
            {
                for (; offset < data.Length; offset += 8)
                {
                    byte[] block = new byte[8];

                    //Split the next block
                    Array.Copy(data, offset, block, 0, 8);

                    //Xor with IV
                    for (int IVindex = 0; IVindex < 8; IVindex++)
                        block[IVindex] ^= IV[IVindex];

                    //Encrypt the block
                    IV = TripleDesDecryptCBC(block, key);

                    //Write to stream
                    stream.Write(IV, 0, 8);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Decrypt data with Desfire method. 3*DES, key must be 16 bytes long
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static byte[] TripleDesDecryptCBC(byte[] data, byte[] key)
        {
            using (TripleDES tdes = TripleDES.Create())
            {
                tdes.Mode = CipherMode.CBC;

                //We need a new IV. This is a no-IV (the 16 byte key given as the three keys K1 K2 K1)
                byte[] IV = key.Concat(key.Take(8)).ToArray();

                //Function which will roll over the IV
                byte[] roll_IV = new byte[8];

                //A hack to execute a protected function
                TripleDES prov = tdes;

                // CreateTransformCore(mode, padding, key, iv, blockSize, feedbackSize, paddingSize, encrypting) skips the weak key check
                MethodInfo info = prov.GetType().GetMethod("CreateTransformCore", BindingFlags.Static | BindingFlags.NonPublic);

                object[] parameters = { prov.Mode, prov.Padding, IV, roll_IV, 8, prov.FeedbackSize / 8, 8, false };

                ICryptoTransform trans = info.Invoke(null, parameters) as ICryptoTransform;

                byte[] temp_data = new byte[8];
                int offset = 0;

                using (MemoryStream stream = new MemoryStream())
                {
                    //Decrypt each block
                    for (; offset < data.Length; offset += 8)
                    {
                        trans.TransformBlock(data, offset, 8, temp_data, 0);
                        if (offset > 0)
                            stream.Write(temp_data, 0, 8);
                    }

                    //Apply IV
                    trans.TransformBlock(roll_IV, 0, 8, temp_data, 0);
                    stream.Write(temp_data, 0, 8);

                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Encrypt data with Desfire method. DES, key must be 8 bytes long
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static byte[] DesEncryptCBCSend(byte[] data, byte[] key)
        {
            int offset = 0;
            byte[] encData = new byte[8];
            byte[] IV = new byte[8];

            using (MemoryStream stream = new MemoryStream())
            {
                for (; offset < data.Length; offset += 8)
                {
                    byte[] block = new byte[8];

                    //Split the next block
                    Array.Copy(data, offset, block, 0, 8);

                    //Encrypt the block
                    encData = DesEncryptCBC(block, key);

                    //Xor with IV
                    for (int IVindex = 0; IVindex < 8; IVindex++)
                        encData[IVindex] ^= IV[IVindex];

                    //Switch over the IV
                    IV = block;

                    //Write to stream
                    stream.Write(encData, 0, 8);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Encrypt data with Desfire method. DES, key must be 8 bytes long
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static byte[] DesEncryptCBC(byte[] data, byte[] key)
        {
            if (key.Length != 8 && key.Length != 16)
                throw new NotSupportedException("The key length must be 8 bytes long");

            if (key.Length == 16)
            {
                if (ByteArrayHelper.Compare(key, 0, key, 8, 8) != 0)
                    throw new NotSupportedException("The key length must be 8 bytes long or the same key duplicated to form a 16 byte key");

                key = ByteArrayHelper.TrimEnd(key, 8);
            }

            using (DES tdes = DES.Create())
            {
                tdes.Mode = CipherMode.CBC;

                //We need no IV
                byte[] IV = key;

                byte[] roll_IV = new byte[8];

                //A hack to execute a protected function
                DES prov = tdes;

                prov.Mode = CipherMode.CBC;

                // CreateTransformCore(mode, padding, key, iv, blockSize, feedbackSize, paddingSize, encrypting) skips the weak key check
                MethodInfo info = prov.GetType().GetMethod("CreateTransformCore", BindingFlags.Static | BindingFlags.NonPublic);

                object[] parameters = { prov.Mode, prov.Padding, IV, roll_IV, 8, prov.FeedbackSize / 8, 8, true };

                ICryptoTransform trans = info.Invoke(null, parameters) as ICryptoTransform;

                byte[] temp_data = new byte[8];
                int offset = 0;

                using (MemoryStream stream = new MemoryStream())
                {
                    for (; offset < data.Length; offset += 8)
                    {
                        trans.TransformBlock(data, offset, 8, temp_data, 0);
                        stream.Write(temp_data, 0, 8);
                    }

                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Encrypt data with Desfire method. 3*DES, key must be 16 bytes long
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static byte[] TripleDesEncryptCBCSend(byte[] data, byte[] key)
        {
            int offset = 0;
            byte[] encData = new byte[8];
            byte[] IV = new byte[8];

            using (MemoryStream stream = new MemoryStream())
            {
                for (; offset < data.Length; offset += 8)
                {
                    byte[] block = new byte[8];

                    //Split the next block
                    Array.Copy(data, offset, block, 0, 8);

                    //Encrypt the block
                    encData = TripleDesEncryptCBC(block, key);

                    //Xor with IV
                    for (int IVindex = 0; IVindex < 8; IVindex++)
                        encData[IVindex] ^= IV[IVindex];

                    //Switch over the IV
                    IV = block;

                    //Write to stream
                    stream.Write(encData, 0, 8);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Encrypt data with Desfire method. 3*DES, key must be 16 bytes long
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static byte[] TripleDesEncryptCBC(byte[] data, byte[] key)
        {
            using (TripleDES tdes = TripleDES.Create())
            {
                tdes.Mode = CipherMode.CBC;

                //We need a new IV. This is a no-IV (the 16 byte key given as the three keys K1 K2 K1)
                byte[] IV = key.Concat(key.Take(8)).ToArray();

                //Function which will roll over the IV
                byte[] roll_IV = new byte[8];

                //A hack to execute a protected function
                TripleDES prov = tdes;

                // CreateTransformCore(mode, padding, key, iv, blockSize, feedbackSize, paddingSize, encrypting) skips the weak key check
                MethodInfo info = prov.GetType().GetMethod("CreateTransformCore", BindingFlags.Static | BindingFlags.NonPublic);

                object[] parameters = { prov.Mode, prov.Padding, IV, roll_IV, 8, prov.FeedbackSize / 8, 8, true };

                ICryptoTransform trans = info.Invoke(null, parameters) as ICryptoTransform;

                byte[] temp_data = new byte[8];
                int offset = 0;

                using (MemoryStream stream = new MemoryStream())
                {
                    //Transform each block
                    for (; offset < data.Length; offset += 8)
                    {
                        trans.TransformBlock(data, offset, 8, temp_data, 0);
                        stream.Write(temp_data, 0, 8);
                    }

                    return stream.ToArray();
                }
            }
        }
        #endregion

        #region Desfire procedures

        public InternalAPDUCommand GenerateExtAuth(byte[] eRndB, byte[] key)
        {
            _key = key;

            _rndA = new byte[8];
            
            using (RandomNumberGenerator rnd = RandomNumberGenerator.Create())
                rnd.GetBytes(_rndA);

            byte[] auth_command = GenerateExtAuth(eRndB, _rndA, key);

            return new InternalAPDUCommand(0x90, 0xAF, 0, 0, auth_command) { DummyBuffer = true, StopOn0xAF = true };
        }

        public byte[] GenerateExtAuth(byte[] eRndB, byte[] rndA, byte[] key)
        {
            if (rndA == null || rndA.Length != 8)
                throw new NotSupportedException("Rnd A value must be 8 bytes long");

            if (eRndB == null || eRndB.Length != 8)
                throw new NotSupportedException("Rnd B value must be 8 bytes long");

            if (key == null || (key.Length != 8 && key.Length != 16))
                throw new NotSupportedException("Key value must be 8 or 16 bytes long");

            bool use3k3des = key.Length == 16 && ByteArrayHelper.Compare(key, 0, key, 8, 8) != 0;

            //Decrypt the data
            if (use3k3des)
            {
                _rndB = TripleDesDecryptCBC(eRndB, key);
            }
            else
            {
                _rndB = DesDecryptCBC(eRndB, key);
            }

            _rndA = rndA;

            //Concatenate Rotated RndB and RndA
            byte[] toEncrypt = new byte[16];

            //Concatenate RndA
            Array.Copy(_rndA, 0, toEncrypt, 0, 8);

            //Rotate RndB
            byte[] rotatedRndB = ByteArrayHelper.RotateLeft(_rndB, 1);

            Array.Copy(rotatedRndB, 0, toEncrypt, 8, 8);

            //Save the session key
            if (use3k3des)
            {
                SessionKey = new byte[16];
                Array.Copy(_rndA, 0, SessionKey, 0, 4);
                Array.Copy(_rndB, 0, SessionKey, 4, 4);
                Array.Copy(_rndA, 4, SessionKey, 8, 4);
                Array.Copy(_rndB, 4, SessionKey, 12, 4);

                return TripleDesDecryptCBCSend(toEncrypt, key);
            }
            else
            {
                SessionKey = new byte[8];
                Array.Copy(_rndA, 0, SessionKey, 0, 4);
                Array.Copy(_rndB, 0, SessionKey, 4, 4);

                return DesDecryptCBCSend(toEncrypt, key);
            }
        }

        public byte[] GenerateChangeKeyData(byte[] newKey)
        {
            if (newKey.Length != 16)
                throw new NotSupportedException("Only desfire keys of 16 bytes are supported");

            //Generate a new change key packet
            byte[] toEncrypt = new byte[24];

            //Copy over the key
            Array.Copy(newKey, 0, toEncrypt, 0, newKey.Length);

            //Calculate the ISO14443 A CRC and push it to the end - which in our case is encrypted
            UInt16 crc = CalcIso14443ACrc(newKey);

            toEncrypt[16] = (byte)(crc >> 8);
            toEncrypt[17] = (byte)(crc & 0xFF);
            toEncrypt[18] = (byte)(crc >> 8);
            toEncrypt[19] = (byte)(crc & 0xFF);

            return SessionKey.Length == 16 ? TripleDesDecryptCBCSend(toEncrypt, SessionKey) : DesDecryptCBCSend(toEncrypt, SessionKey);
        }

        public InternalAPDUCommand GenerateChangeKeyCommand(byte keyNumber, byte[] newKey)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                //Write keyNumber
                stream.WriteByte(keyNumber);

                stream.Write(GenerateChangeKeyData(newKey), 0, 24);

                return new InternalAPDUCommand(0x90, 0xC4, 0, 0, stream.ToArray()) { DummyBuffer = true };
            }
        }

        public InternalAPDUResponse ChangeKey(byte keyNumber, byte[] newKey)
        {
            return _cardReader.Transmit(GenerateChangeKeyCommand(keyNumber, newKey));
        }

        #endregion
    }
}
