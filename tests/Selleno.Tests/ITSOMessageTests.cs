using System.Collections.Generic;
using System.Linq;
using Selleno.Velrirel.BeanHopper.ITSO.ISAMParts;
using Xunit;
using H2P = Selleno.Velrirel.BeanHopper.ITSO.Entities.H2P;
using P2H = Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H;

namespace Selleno.Tests
{
    public class ITSOMessageTests
    {
        [Fact]
        public void ASecureDataFrameReadsItsWholeFourteenDigitOrigin()
        {
            // TDF, encryption, KID, DTS, 4 spare digits, destination, origin, FTS, then data.
            var frame = new H2P.ITSO_Secure_Data_Frame { ITSO_SDF = "040001123456000063359700020000633597000100000000010A" };

            Assert.Equal("63359700010000", frame.Origin);
            Assert.Equal(0x63359700010000UL, frame.S);
        }

        [Fact]
        public void ADataBlockWritesEachDestinationInItsTransmissionFormat()
        {
            var block = new P2H.ITSO_Data_Block { ITSO_DB_Len = "0040", ITSO_Num_Data_Elements = "05", ITSO_Dest_Count = "02", ITSO_Data = "01,02" };
            block.ITSO_Destination.Add("633597009A0000");
            block.ITSO_Destination.Add("63359700AA0000");

            Assert.Equal("0040,05,02,633597009A0000,63359700AA0000,01,02", block.ToTransmissionFormat());
        }

        [Fact]
        public void ADownloadRequestWritesItsOptionalAttributesOnlyWhenGiven()
        {
            var xml = new P2H.MessageDownloadRequest { node = "POST1" }.Serialize();
            Assert.DoesNotContain("confirmation=", xml);
            Assert.DoesNotContain("class=", xml);

            var read = P2H.MessageDownloadRequest.Deserialize("<MessageDownloadRequest confirmation=\"N\" class=\"2\" node=\"POST1\" />");
            Assert.Equal(P2H.MessageDownloadRequestClass.Item2, read.classValue);
            Assert.Contains("class=\"2\"", read.Serialize());
            Assert.Contains("confirmation=\"N\"", read.Serialize());
        }

        [Fact]
        public void ALog1EntryReadsBackEveryIDFItWrites()
        {
            // A security acknowledgement with no script statuses (the count at byte 27) and a
            // ten-byte signature.
            var first = Enumerable.Range(1, 60).Select(i => (byte)i).ToArray();
            var second = Enumerable.Range(101, 60).Select(i => (byte)i).ToArray();
            first[27] = second[27] = 0;
            var entry = new Log1Entry(1, 2, 0, 1, new List<SecAck> { new SecAck(first), new SecAck(second) }, 0);

            var read = new Log1Entry();
            read.LoadSDFData(entry.ToLog1ByteArray());

            Assert.Equal(2, read.IDFs.Count);
            Assert.Equal(first, read.IDFs[0].ToByteArray());
            Assert.Equal(second, read.IDFs[1].ToByteArray());
        }

        [Fact]
        public void Log1SequenceNumbersKeepAllTwentyFourBits()
        {
            var command = new UpdateLog1SequenceNumbersCommand { ISAMSequenceNumber = 0 };
            new byte[] { 0x12, 0x34, 0x56 }.CopyTo(command.Data, 0);
            Assert.Equal(0x123456u, command.GroupSequenceNumber);

            command.ISAMSequenceNumber = command.GroupSequenceNumber;
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x12, 0x34, 0x56 }, command.Data);
            Assert.Equal(0x123456u, command.ISAMSequenceNumber);
        }
    }
}
