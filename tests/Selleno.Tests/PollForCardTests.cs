using System;
using System.IO;
using System.Linq;
using Android.Nfc;
using Selleno.Velrirel.Barista;
using Selleno.Velrirel.Barista.CardMediaProcessors;
using Selleno.Velrirel.Barista.Communications;
using Selleno.Velrirel.Core.APDU;
using Selleno.Velrirel.Core.Helpers;
using Velrirel.Core.Android.APDU;
using Xunit;

namespace Selleno.Tests
{
    /// <summary>
    /// Reading a stand-in DESFire card through CardAndroid, as the app does.
    /// </summary>
    public class PollForCardTests
    {
        public static readonly DateTime Today = DateTime.Today;

        public static CardBuilder NexusCard(bool blocked = false)
        {
            return new CardBuilder(154, blocked)
                .AddSeason(8220, Today, Today.AddMonths(1))
                .AddEntitlement(16, 30, 100, Today.AddYears(1))
                .AddStoredValue(8313, 1250, Today.AddYears(2))
                .AddTicket(Today.AddDays(-1).AddHours(8), CardBuilder.StationNLC)
                .AddTicket(Today.AddDays(-1).AddHours(17), CardBuilder.StationNLC, CardBuilder.OtherStationNLC);
        }

        public static string CardFile(string text)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        static PollForCardResponse Poll(Tag tag, out Session session)
        {
            if (!StatusResponse.Current.LocalCardReaders.Contains(CardAndroid.StaticInstance))
                StatusResponse.Current.LocalCardReaders.Add(CardAndroid.StaticInstance);
            CardAndroid.StaticInstance.AttachToTag(tag);
            var response = Processor.PollForCard("", true, null, true);
            var key = response.SessionKey;
            session = StatusResponse.Current.Sessions.FirstOrDefault(x => x.SessionKey == key);
            return response;
        }

        [Fact]
        public void TheNexusCardGivesItsISRNProductsAndTransientTickets()
        {
            Session session;
            var response = Poll(Tag.FromCardFile(CardFile(NexusCard().ToCardFile())), out session);

            Assert.Empty(response.Errors);
            Assert.False(response.ShellDetails.Blocked);
            Assert.Equal("633597015412345674", response.ShellDetails.ISRN);
            Assert.Equal(new[] { 8220, 100, 8313 }, response.ShellDetails.Products.Select(x => x.OID).ToArray());
            Assert.Equal(Today, ((TYP22ProductDetail)response.ShellDetails.Products[0].ProductDetails).ValidityStart);
            Assert.Equal(Today.AddYears(1), ((TYP16ProductDetail)response.ShellDetails.Products[1].ProductDetails).EntitlementExpiryDate);
            Assert.Equal(1250, ((TYP2ProductDetail)response.ShellDetails.Products[2].ProductDetails).STRValue);

            Assert.Equal(0x04A1B2C3D4E5F6UL, session.ParsedShell.UID);
            var tickets = session.ParsedShell.CyclicLog.TransientTickets;
            Assert.Equal(new[] { true, true, false, false }, tickets.Select(x => x.TTLength != 0).ToArray());
            Assert.Equal(CardBuilder.LocDef(CardBuilder.OtherStationNLC), tickets[1].DestinationTT.ToString());
        }

        static APDUResponse Answer(byte[] data, byte sw2 = 0x00)
        {
            return new APDUResponse { Value = data, StatusCode = new byte[] { 0x91, sw2 }, Errored = sw2 != 0x00 };
        }

        [Fact]
        public void TheDirectoryCopyWithTheHighestSequenceIsTakenAndAFailedSelectIsBlank()
        {
            var version = new byte[28];
            version[14] = 0x04;
            version[20] = 0xF6;
            var older = new CardBuilder().AddSeason(8220, Today, Today.AddMonths(1));
            var newer = new CardBuilder().AddSeason(8220, Today, Today.AddMonths(1)).AddStoredValue(8313, 100, Today);
            newer.Directory.DIRS = 2;
            var unset = new CardBuilder();
            unset.Directory.DIRS = 255;

            Func<CardBuilder, CardBuilder, Velrirel.BeanHopper.ITSO.Shell.ITSOShell> read = (first, second) =>
                new Velrirel.Barista.CardMediaProcessors.Desfire().ITSOShellFromInitialResponse(new IdentifyCardRequest
                {
                    APDUSet = APDUSet.Initial_DF_Min,
                    APDUResponses = { Answer(version), Answer(new byte[0]), Answer(older.ShellBytes), Answer(first.DirectoryBytes), Answer(second.DirectoryBytes) }
                });

            Assert.Equal(2, read(older, newer).ITSODirectory.DIRS);
            Assert.Equal(2, read(newer, older).ITSODirectory.DIRS);
            Assert.Equal(1, read(older, unset).ITSODirectory.DIRS);

            var blank = new Velrirel.Barista.CardMediaProcessors.Desfire().ITSOShellFromInitialResponse(new IdentifyCardRequest
            {
                APDUSet = APDUSet.Initial_DF_Min,
                APDUResponses = { Answer(version), Answer(new byte[0], 0xA0), Answer(new byte[0], 0xF0) }
            });
            Assert.True(blank.BlankMedia);
            Assert.Equal(0x040000000000F6UL, blank.UID);
        }

        /// <summary>
        /// A PC/SC reader holding a Mifare Classic 4K card, answering reads from the card's blocks.
        /// </summary>
        class Mifare4KReader : BaristaTests.ScriptedReader
        {
            readonly CardBuilder _card;

            public Mifare4KReader(CardBuilder card)
            {
                _card = card;
                ReaderName = "Mifare 4K reader";
            }

            public override byte[] GetATR() { return ByteArrayHelper.HexStringToByteArray("3B8F8001804F0CA0000003060300020000000069"); }

            public override InternalAPDUResponse Transmit(InternalAPDUCommand ApduCmd)
            {
                var data = ApduCmd.Ins == 0xCA ? new byte[] { 0xC3, 0xB2, 0xA1, 0x04 } : ApduCmd.Ins == 0xB0 ? _card.MifareBlock(ApduCmd.P2) : new byte[0];
                return new InternalAPDUResponse(data.Concat(new byte[] { 0x90, 0x00 }).ToArray());
            }

            public override string[] ListReaders() { return new[] { ReaderName }; }
        }

        [Fact]
        public void AMifare4KCardOnAReaderGivesItsProducts()
        {
            var reader = new Mifare4KReader(new CardBuilder(fvc: 3).AddSeason(8220, Today, Today.AddMonths(1)).AddStoredValue(8313, 1250, Today.AddYears(2)));
            StatusResponse.Current.LocalCardReaders.Insert(0, reader);
            try
            {
                var response = Processor.PollForCard("", true);

                Assert.Empty(response.Errors);
                Assert.Equal("633597015412345674", response.ShellDetails.ISRN);
                Assert.Equal(new[] { 8220, 8313 }, response.ShellDetails.Products.Select(x => x.OID).ToArray());
            }
            finally
            {
                StatusResponse.Current.LocalCardReaders.Remove(reader);
            }
        }

        [Fact]
        public void AnUltralightIdentifiedWithoutVerificationAsksNoBeanHopper()
        {
            var pages = new CardBuilder().AddEntitlement(16, 29, 100, Today.AddYears(1)).UltralightPages();
            var session = StatusResponse.CreateNewSession();
            var request = new IdentifyCardRequest { APDUSet = APDUSet.Initial_UL_Full };
            for (var i = 0; i < 4; i++)
                request.APDUResponses.Add(Answer(pages.Skip(i * 16).Take(16).ToArray()));

            var response = Assert.IsType<PollForCardResponse>(new Ultralight { Session = session }.IdentifyITSOShell(request, true));
            Assert.Empty(response.Errors);
            Assert.Null(session.BeanHopperSessionKey);
            Assert.False(session.ParsedShell.ITSODirectory.DirectoryEntries[0].Verified);
        }
    }
}
