using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Selleno.Velrirel.BeanHopper.ITSO.Shell;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.Core.Helpers;
using Xunit;

namespace Selleno.Tests
{
    public class ITSOShellTests
    {
        static readonly DateTime Start = new DateTime(2026, 3, 2);
        static readonly DateTime Expiry = new DateTime(2026, 4, 2);

        [Fact]
        public void AWrittenShellHasTheCorrectSECRCAndItsISRN()
        {
            var shell = new ITSOShell(new CardBuilder(154).ShellBytes);

            Assert.Equal(shell.CorrectSECRC, shell.SECRC);
            Assert.Equal("633597015412345674", shell.ISRN);
        }

        [Fact]
        public void NonZeroPaddingBeforeTheCrcIsAShellFormatError()
        {
            var bytes = new CardBuilder().ShellBytes;
            bytes[bytes.Length - 3] = 0x01;
            Assert.True(new ITSOShell(bytes).ShellFormatError);
        }

        [Fact]
        public void TheProductsParseToTheirDatesAndValueWithoutTheCyclicLogEntryAndBlockedFollowsTheDirectory()
        {
            var shell = new CardBuilder()
                .AddSeason(8220, Start, Expiry, 3)
                .AddEntitlement(16, 30, 100, Expiry)
                .AddStoredValue(154, -250, Expiry)
                .Parse();

            Assert.True(shell.ITSODirectory.HasCyclicLog);
            Assert.Equal(new byte[] { 22, 16, 2 }, shell.Products.Select(x => x.TYP).ToArray());
            Assert.Equal(new[] { 8220, 100, 154 }, shell.Products.Select(x => (int)x.OID).ToArray());
            Assert.Equal(Expiry, shell.Products[0].ExpiryDate);
            Assert.Equal(3, shell.ITSODirectory.ValidIPEDirectories.Count());
            Assert.False(shell.Blocked);

            var season = (IPETYP22)shell.Products[0].ParsedIPE;
            Assert.Equal(Start, ITSODataConverter.DTSToDateTime(season.ValidityStartDTS));
            Assert.Equal(3, season.PromotionCode);
            Assert.Equal(CardBuilder.LocDef(CardBuilder.StationNLC), season.ValidAtOrFrom.ToString());
            var seasonValues = (IPETYP22.TYP22ValueGroupData)season.GetCurrentValueGroupData();
            Assert.Equal(Expiry, ITSODataConverter.ITSODateToDateTime(seasonValues.ExpiryDateSP));

            var entitlement = (IPETYP16)shell.Products[1].ParsedIPE;
            Assert.Equal(Expiry, ITSODataConverter.ITSODateToDateTime(entitlement.EntitlementExpiryDate));
            Assert.Equal(42U, entitlement.HolderID);

            var storedValue = (IPETYP2)shell.Products[2].ParsedIPE;
            Assert.Equal(-250, storedValue.STRValue);
            Assert.Equal(-250, shell.STRValue);
            Assert.Equal(10000, storedValue.MaxValue2);

            Assert.True(new CardBuilder(blocked: true).AddSeason(8220, Start, Expiry).Parse().Blocked);
        }

        [Fact]
        public void ABrokenSectorChainLeavesTheProductUnparsed()
        {
            var card = new CardBuilder().AddSeason(8220, Start, Expiry);
            card.Directory.SectorChainTables[0] = 1;
            var entry = card.Parse().Products[0];

            Assert.Throws<Selleno.Velrirel.BeanHopper.ITSO.ShellFormatException>(() => entry.SectorChainBreadcrumb);
            Assert.Null(entry.ParsedIPE);
        }

        [Fact]
        public void TheCyclicLogReadsTicketsWithAndWithoutADestination()
        {
            var when = new DateTime(2026, 3, 5, 8, 15, 0);
            var log = new CardBuilder()
                .AddTicket(when, CardBuilder.StationNLC)
                .AddTicket(when.AddHours(9), CardBuilder.StationNLC, CardBuilder.OtherStationNLC)
                .Parse().CyclicLog;

            var tickets = log.TransientTickets;
            Assert.Equal(4, tickets.Length);
            Assert.False(tickets[0].TTBitMap2.DestinationStructurePresent);
            Assert.Equal(when, ITSODataConverter.DTSToDateTime(tickets[0].DateTimeStamp));
            Assert.Equal(CardBuilder.LocDef(CardBuilder.StationNLC), tickets[0].OriginLocation.ToString());
            Assert.True(tickets[1].TTBitMap2.DestinationStructurePresent);
            Assert.Equal(CardBuilder.LocDef(CardBuilder.OtherStationNLC), tickets[1].DestinationTT.ToString());
            Assert.Equal(0, tickets[2].TTLength);
        }

        [Fact]
        public void ADirectoryWhoseSectorChainTablesEndOnAByteKeepsItsSealFields()
        {
            // 12 tables of 4 bits end on a byte boundary, 6 bytes of sector chain tables
            var card = new CardBuilder().AddSeason(8220, Start, Expiry);
            card.Shell.S = 15;
            card.Shell.SCTL = 6;
            card.Directory.ISAMID = 0x00A1B2C3;
            var directory = card.Parse().ITSODirectory;

            Assert.Equal(1, directory.DIRS);
            Assert.Equal(0x00A1B2C3U, directory.ISAMID);
        }

        [Fact]
        public void AnUnusedCyclicLogEntryLeavesTheProductsWhole()
        {
            var card = new CardBuilder().AddSeason(8220, Start, Expiry).AddEntitlement(16, 30, 100, Expiry);
            card.Directory.DirectoryEntries[7].State = IPEDirectoryEntry.IPEState.Unused;
            Assert.Equal(new byte[] { 22, 16 }, card.Parse().Products.Select(x => x.TYP).ToArray());

            var blank = new CardBuilder();
            blank.Directory.DirectoryEntries[7].State = IPEDirectoryEntry.IPEState.Unused;
            Assert.Empty(blank.Parse().Products);
        }

        [Fact]
        public void AShellComesBackFromItsSerializationInfo()
        {
            var shell = new CardBuilder().AddSeason(8220, Start, Expiry).Parse();
#pragma warning disable SYSLIB0050 // the formatter's side of ISerializable
            var info = new SerializationInfo(typeof(ITSOShell), new FormatterConverter());
#pragma warning restore SYSLIB0050
            shell.GetObjectData(info, new StreamingContext());

            var copy = new ITSOShell(info, new StreamingContext());
            Assert.Equal(shell.ISRN, copy.ISRN);
            Assert.Equal(8220, copy.Products.Single().OID);
        }

        static T ReadBack<T>(byte typ, T ipe) where T : IPETYP
        {
            return (T)new CardBuilder().AddProduct(typ, 1, 8220, Expiry, ipe).Parse().Products[0].ParsedIPE;
        }

        [Fact]
        public void ASeasonWithoutItsPromisedLocationKeepsTheFieldsAfterItAndItsRetailer()
        {
            var season = new IPETYP22
            {
                IPEFormatRevision = 1,
                IPEBitMap = 0x0A,
                ProductRetailer = new OID16 { Value = 0x209A },
                TYPFlags = new IPETYP22.TYP22Flags(),
                PassDuration = 30
            };
            season.CreateNextValueGroupData();
            var read = ReadBack(22, season);

            Assert.Equal(30, read.PassDuration);
            Assert.Equal(0x209A, read.ProductRetailer.Value);
        }

        [Fact]
        public void ARevision0RideTicketKeepsItsRouteCodeDestinationAndRetailerWithoutAnOrigin()
        {
            var ticket = new IPETYP23
            {
                IPEFormatRevision = 0,
                IPEBitMap = 0x02,
                ProductRetailer = new OID16 { Value = 0x209A },
                TYPFlags = new IPETYP23.TYP23Flags(),
                RouteCode = new byte[] { 1, 2, 3, 4, 5 },
                Destination = CardBuilder.Station(CardBuilder.OtherStationNLC)
            };
            var read = ReadBack(23, ticket);

            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, read.RouteCode);
            Assert.Equal(CardBuilder.LocDef(CardBuilder.OtherStationNLC), read.Destination.ToString());
            Assert.Equal(0x209A, read.ProductRetailer.Value);
        }

        [Fact]
        public void APassKeepsItsFareValueAndSequenceNumberAndScalesItsBackupByOne()
        {
            var pass = new IPETYP29
            {
                IPEFormatRevision = 2,
                IPEBitMap = 0x18,
                TYPFlags = new IPETYP29.TYP29PassFlags(),
                FareValue = new byte[] { 0x01, 0x02 },
                SequenceNumber = 7,
                ScaledQtyBackup = 0xFFFFFFF0
            };
            var read = ReadBack(29, pass);

            Assert.Null(read.ReferenceFareCode);
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 0x01, 0x02 }, read.FareValue);
            Assert.Equal(7, read.SequenceNumber);
            Assert.Equal(1, read.ActualScalingFactor);
            Assert.Equal(4U, read.ActualQuantityBackup);
        }

        [Fact]
        public void AStoredValueKeepsItsCappingExtension()
        {
            var ipe = new IPETYP2 { IPEFormatRevision = 1, TypFlags = new IPETYP2.TYP2Flags(0x60) };
            ipe.ValueGroupDataFile = new IPETYP2.TYP2ValueGroupFile
            {
                IPE = ipe,
                VGBitMap = 0x21,
                ValueGroupDatas = new IPEValueGroupData[] { new IPETYP2.TYP2ValueGroupData { Value = 500 } },
                ValueGroupExtension = new IPETYP2.TYP2IPEValueGroupExtension { VGXRef = new VGXReference { ReferenceNumber = 1 }, CapStrategyCode = 7 }
            };
            var read = ReadBack(2, ipe);

            Assert.Equal(500, read.STRValue);
            Assert.Equal(7, ((IPETYP2.TYP2IPEValueGroupExtension)read.ValueGroupDataFile.ValueGroupExtension).CapStrategyCode);
        }

        [Fact]
        public void AValueGroupExtensionComesBackFromXml()
        {
            var bytes = new byte[] { 0x04, 0x05, 0x12, 0x34 };
            var vgx = new IPEValueGroupExtension();
            vgx.ReadFromByteArray(bytes);

            var xml = new XmlSerializer(typeof(IPEValueGroupExtension));
            var writer = new StringWriter();
            xml.Serialize(writer, vgx);
            var copy = (IPEValueGroupExtension)xml.Deserialize(new StringReader(writer.ToString()));

            Assert.Equal(bytes, copy.ToByteArray());
        }

        [Theory]
        [InlineData(VGXRefEncodingType.Plain, 0x1A)]
        [InlineData(VGXRefEncodingType.Extended, 0x1A2B)]
        [InlineData(VGXRefEncodingType.ASN1, 0)]
        public void AVGXReferenceParsesTheTextItWrites(VGXRefEncodingType type, int number)
        {
            var parts = new VGXReference { EncodingType = type, ReferenceNumber = (ushort)number }.ToString().Split(',');
            var read = VGXReference.FromString(parts[0], parts[1]);

            Assert.Equal(type, read.EncodingType);
            Assert.Equal(number, read.ReferenceNumber);
        }
    }
}
