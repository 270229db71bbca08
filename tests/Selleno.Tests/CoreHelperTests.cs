using System;
using System.Linq;
using System.Security.Cryptography;
using Selleno.Velrirel.Core.APDU;
using Selleno.Velrirel.Core.Helpers;
using Xunit;

namespace Selleno.Tests
{
    public class CoreHelperTests
    {
        [Fact]
        public void BitStreamWritesMostSignificantBitFirstAcrossByteBoundaries()
        {
            using (var bs = new BitStream())
            {
                bs.Write(0x2A, 0, 6);          // 101010
                bs.Write((ushort)0x1FF, 0, 9); // 111111111
                bs.Write(0xF0, 4, 4);          // the high nibble: 1111
                Assert.Equal(19, bs.Length);
                Assert.Equal(new byte[] { 0xAB, 0xFF, 0xE0 }, bs.ToByteArray());

                bs.Position = 0;
                ulong six, nine, four;
                bs.Read(out six, 0, 6);
                bs.Read(out nine, 0, 9);
                bs.Read(out four, 4, 4);
                Assert.Equal(0x2AUL, six);
                Assert.Equal(0x1FFUL, nine);
                Assert.Equal(0xF0UL, four);
                Assert.Throws<System.IO.EndOfStreamException>(() => bs.Read(out six, 0, 1));
            }
        }

        [Fact]
        public void BitStreamOverwritesInPlaceAndReadsWholeBytesAtAnyBitPosition()
        {
            using (var bs = new BitStream(new byte[] { 0x00, 0x00, 0x00 }))
            {
                bs.Position = 4;
                bs.Write(new byte[] { 0xAB, 0xCD });
                bs.Position = 4;
                var bytes = new byte[2];
                bs.Read(bytes);
                Assert.Equal(new byte[] { 0xAB, 0xCD }, bytes);
                Assert.Equal(new byte[] { 0x0A, 0xBC, 0xD0 }, bs.ToByteArray());
            }
        }

        [Fact]
        public void ATRConverterKnowsTheDesfireATRAndNoOtherUnknownOne()
        {
            var desfire = new ATRConverter(new byte[] { 0x3b, 0x81, 0x80, 0x01, 0x80, 0x80 });
            Assert.True(desfire.CardFound);
            Assert.Equal(CardType.DESFire, desfire.CardType);

            var ultralight = new ATRConverter(ByteArrayHelper.HexStringToByteArray("3B8F8001804F0CA000000306030003000000006A"));
            Assert.Equal(CardType.MifareUltralight, ultralight.CardType);

            var unknown = new ATRConverter(new byte[] { 0x3b, 0x02, 0x14, 0x50 });
            Assert.False(unknown.CardFound);
            Assert.Equal(CardType.Unknown, unknown.CardType);
            Assert.False(new ATRConverter(null).CardFound);
        }

        [Fact]
        public void LuhnAppendsTheCheckDigit()
        {
            Assert.Equal("79927398713", Luhn.AddCheckDigit("7992739871"));
            Assert.Equal("6335970000000000018", Luhn.AddCheckDigit("633597000000000001"));
            Assert.Equal("0", Luhn.AddCheckDigit(""));
        }

        [Fact]
        public void HexAndCompareHelpersHandleTheirEdgeCases()
        {
            Assert.Equal("00FF1A", ByteArrayHelper.ByteArrayToHexString(new byte[] { 0x00, 0xFF, 0x1A }));
            Assert.Equal("", ByteArrayHelper.ByteArrayToHexString(null));
            Assert.Equal(new byte[] { 0x0A, 0xBC }, ByteArrayHelper.HexStringToByteArray("ABC"));
            Assert.Equal(new byte[] { 0x12, 0x34 }, ByteArrayHelper.HexStringToByteArray("12 34"));

            Assert.Equal(0, ByteArrayHelper.Compare(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
            Assert.True(ByteArrayHelper.Compare(new byte[] { 1, 2 }, new byte[] { 1, 2, 0 }) < 0);
            Assert.True(ByteArrayHelper.Compare(new byte[] { 1, 3 }, new byte[] { 1, 2, 9 }) > 0);
            Assert.Equal(0, ByteArrayHelper.Compare(new byte[] { 9, 1, 2 }, 1, new byte[] { 1, 2, 7 }, 0, 2));
            Assert.True(ByteArrayHelper.IsZeros(new byte[3]));
            Assert.False(ByteArrayHelper.IsZeros(new byte[] { 0, 0, 1 }));
        }

        public class ConvertedRecord
        {
            [ByteArrayClassConverterProperty(Endianness.LittleEndian, ActualSize = 3)]
            public UInt32 Counter { get; set; }

            [ByteArrayClassConverterProperty(LSL = 4)]
            public UInt16 Shifted { get; set; }
        }

        [Fact]
        public void ByteArrayClassConverterPadsLittleEndianValuesAtTheHighEndAndShiftsLeft()
        {
            var record = ByteArrayClassConverter.BytesToClass<ConvertedRecord>(new byte[] { 0x01, 0x02, 0x03, 0x01, 0x23 });
            Assert.Equal(0x030201U, record.Counter);
            Assert.Equal((ushort)0x1230, record.Shifted);
        }

        [Fact]
        public void DesfireChangeKeyAfterATripleDesAuthenticationIsSentInTheTripleDesSessionKey()
        {
            var helper = new DesfireHelper();
            var key = Enumerable.Range(1, 16).Select(b => (byte)b).ToArray();
            helper.GenerateExtAuth(new byte[] { 9, 8, 7, 6, 5, 4, 3, 2 }, key);
            Assert.Equal(16, helper.SessionKey.Length);

            var newKey = Enumerable.Range(0x40, 16).Select(b => (byte)b).ToArray();
            var sent = helper.GenerateChangeKeyData(newKey);

            // Send mode: each block was deciphered after taking off the block sent before it.
            using (var tdes = TripleDES.Create())
            {
                tdes.Key = helper.SessionKey.Concat(helper.SessionKey.Take(8)).ToArray();
                var plain = tdes.EncryptEcb(sent, PaddingMode.None);
                for (var i = plain.Length - 1; i >= 8; i--)
                    plain[i] ^= sent[i - 8];
                Assert.Equal(newKey, plain.Take(16).ToArray());
            }
        }
    }
}
