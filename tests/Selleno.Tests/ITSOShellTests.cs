using System;
using System.Linq;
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
            Assert.False(tickets[0].TTBitMap2.DestinationStruturePresent);
            Assert.Equal(when, ITSODataConverter.DTSToDateTime(tickets[0].DateTimeStamp));
            Assert.Equal(CardBuilder.LocDef(CardBuilder.StationNLC), tickets[0].OriginLocation.ToString());
            Assert.True(tickets[1].TTBitMap2.DestinationStruturePresent);
            Assert.Equal(CardBuilder.LocDef(CardBuilder.OtherStationNLC), tickets[1].DestinationTT.ToString());
            Assert.Equal(0, tickets[2].TTLength);
        }
    }
}
