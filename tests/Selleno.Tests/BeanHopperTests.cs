using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Android.Nfc;
using BeanHopperStandIn;
using Selleno.Velrirel.Barista;
using Selleno.Velrirel.Barista.Communications;
using Selleno.Velrirel.Core.APDU;
using Velrirel.Core.Android.APDU;
using Xunit;
using XSD = Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;

namespace Selleno.Tests
{
    /// <summary>
    /// Barista's jobs that need a BeanHopper, against the stand-in BeanHopper started here on a
    /// free localhost port, on the stand-in card through CardAndroid. No BeanHopper stays
    /// registered after a test.
    /// </summary>
    public class BeanHopperTests
    {
        const string Nexus = "633597015412345674";
        const string Media = "media 7 633597 154 2000000 10\n";
        const string AllProducts = Media + "product 8220 22 1\nproduct 8313 2 0\nproduct * 16 30\n";

        static void WithBeanHopper(string settings, Action test)
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var address = "http://localhost:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            try
            {
                using (var server = new BeanHopperServer())
                {
                    server.Start(address, PollForCardTests.CardFile(settings));
                    StatusResponse.Current.AddBeanHopperEntry(address);
                    BeanHopperCaller.Current.GetStatus();
                    if (!StatusResponse.Current.LocalCardReaders.Contains(CardAndroid.StaticInstance))
                        StatusResponse.Current.LocalCardReaders.Add(CardAndroid.StaticInstance);
                    test();
                }
            }
            finally
            {
                StatusResponse.Current.GetBeanHopperCallers(true);
            }
        }

        /// <summary>Puts the card of the card file on the reader, as a new tap.</summary>
        static string Tap(string cardFile)
        {
            CardAndroid.StaticInstance.AttachToTag(Tag.FromCardFile(cardFile));
            return cardFile;
        }

        /// <summary>
        /// Reads the Nexus card with verification, makes the change, and reads the card file again.
        /// </summary>
        static XSD.ISelfSerializing Change(Action<ModifyCardRequest> change, out PollForCardResponse readBack, Action<string> beforeChange = null)
        {
            var card = Tap(PollForCardTests.CardFile(PollForCardTests.NexusCard().ToCardFile()));
            var request = new ModifyCardRequest { SessionKey = Processor.PollForCard("", false).SessionKey };
            change(request);
            if (beforeChange != null)
                beforeChange(card);
            var response = Processor.ModifyCard(request);
            Tap(card);
            readBack = Processor.PollForCard("", true);
            return response;
        }

        /// <summary>
        /// As a remote client: answers each round of Barista's APDUs through Continue until it stops asking.
        /// </summary>
        static XSD.ISelfSerializing Answer(XSD.ISelfSerializing result, Func<List<APDUCommand>, List<APDUResponse>> apply)
        {
            for (var next = result as ResponseRequiringContinue; next != null; next = result as ResponseRequiringContinue)
                result = Processor.Continue(new ContinueRequest { SessionKey = next.SessionKey, APDUResponses = apply(next.APDUCommands) });
            return result;
        }

        /// <summary>
        /// A verified read as a remote client whose PC/SC reader answers each command with data.
        /// </summary>
        static PollForCardResponse ReadRemotely(InitialAPDUList initial, Func<APDUCommand, byte[]> data)
        {
            Func<List<APDUCommand>, List<APDUResponse>> apply = commands => commands.Select(x => new APDUResponse { Value = data(x), StatusCode = new byte[] { 0x90, 0x00 } }).ToList();
            return Assert.IsType<PollForCardResponse>(Answer(Processor.IdentifyITSOShell(new IdentifyCardRequest { APDUSet = initial.APDUSet, APDUResponses = apply(initial.APDUCommands) }), apply));
        }

        static int[] OIDs(PollForCardResponse response)
        {
            return response.ShellDetails.Products.Select(x => x.OID).ToArray();
        }

        [Fact]
        public void AVerifiedReadReportsAProductTheBeanHopperDoesNotServe()
        {
            WithBeanHopper(Media + "product 8220 22 1\nproduct * 16 30\n", () =>
            {
                Tap(PollForCardTests.CardFile(PollForCardTests.NexusCard().ToCardFile()));
                var response = Processor.PollForCard("", false);

                Assert.Empty(response.Errors);
                Assert.Equal(new[] { 8220, 100, 8313 }, OIDs(response));
                Assert.Equal(new[] { "Product 2 (OID 8313, TYP 2, PTYP 0) is not served by this BeanHopper" }, response.ChangesList.Select(x => x.Error).ToArray());
            });
        }

        [Fact]
        public void AHotlistedCardIsBlockedOnTheCardWhenItIsRead()
        {
            WithBeanHopper(AllProducts + "hotlist " + Nexus + "\n", () =>
            {
                var card = Tap(PollForCardTests.CardFile(PollForCardTests.NexusCard().ToCardFile()));
                var response = Processor.PollForCard("", false);
                Tap(card);

                Assert.True(response.ShellDetails.Blocked);
                Assert.True(Processor.PollForCard("", true).ShellDetails.Blocked);
            });
        }

        [Fact]
        public void ABlockIsWrittenToTheCard()
        {
            WithBeanHopper(AllProducts, () =>
            {
                PollForCardResponse readBack;
                var response = (PollForCardResponse)Change(x => x.SetShellStatus = new XSD.SetShellStatus { Blocked = true }, out readBack);

                Assert.Empty(response.Errors);
                Assert.True(response.ShellDetails.Blocked);
                Assert.True(readBack.ShellDetails.Blocked);
                Assert.Equal(new[] { 8220, 100, 8313 }, OIDs(readBack));
            });
        }

        [Fact]
        public void AStoredValueTopUpIsWrittenToTheCard()
        {
            WithBeanHopper(AllProducts, () =>
            {
                PollForCardResponse readBack;
                Change(x => x.ModifyProducts.Add(new ModifySTRValue { ProductIndex = 2, IncrementSTRValue = 200 }), out readBack);

                Assert.False(readBack.ShellDetails.Blocked);
                Assert.Equal(1450, ((TYP2ProductDetail)readBack.ShellDetails.Products[2].ProductDetails).STRValue);
            });
        }

        [Fact]
        public void ADeletedProductIsGoneFromTheCard()
        {
            WithBeanHopper(AllProducts, () =>
            {
                PollForCardResponse readBack;
                Change(x => x.DeleteProducts.Add(new ProductId { ProductIndex = 1 }), out readBack);

                Assert.Equal(new[] { 8220, 8313 }, OIDs(readBack));
            });
        }

        [Fact]
        public void AnAddedProductIsOnTheCard()
        {
            WithBeanHopper(AllProducts, () =>
            {
                PollForCardResponse readBack;
                var expiry = PollForCardTests.Today.AddMonths(6);
                Change(x => x.CreateProducts.Add(new CreateProduct { OID = 8220, TYP = 22, PTYP = 1, ExpiryDate = expiry }), out readBack);

                Assert.Equal(new[] { 8220, 100, 8313, 8220 }, OIDs(readBack));
                Assert.Equal(expiry, readBack.ShellDetails.Products[3].ExpiryDate);
            });
        }

        [Fact]
        public void AWriteTheCardRefusesAsksForTheCardAgain()
        {
            WithBeanHopper(AllProducts, () =>
            {
                PollForCardResponse readBack;
                // the card presented for the change has lost its stored value file
                var response = Change(x => x.ModifyProducts.Add(new ModifySTRValue { ProductIndex = 2, IncrementSTRValue = 200 }), out readBack,
                    card => Tap(PollForCardTests.CardFile(string.Join("\n", File.ReadAllLines(card).Where(l => !l.StartsWith("file 0C"))))));

                Assert.Equal(Nexus, Assert.IsType<ResponseRequiringContinue>(response).RequiredMediaISRN);
            });
        }

        [Fact]
        public void ARemoteClientReadsAndChangesACardThroughContinue()
        {
            WithBeanHopper(AllProducts, () =>
            {
                // the test is the remote client: it applies Barista's APDUs to its card
                var card = Tap(PollForCardTests.CardFile(PollForCardTests.NexusCard().ToCardFile()));
                var reader = CardAndroid.StaticInstance;
                reader.Connect("", SHARE.Shared, PROTOCOL.Any);
                Func<XSD.ISelfSerializing, XSD.ISelfSerializing> answer = result => Answer(result, x => Processor.ApplyAPDUs(reader, x));
                var read = Assert.IsType<PollForCardResponse>(answer(Processor.IdentifyITSOShell(new IdentifyCardRequest
                {
                    APDUSet = APDUSet.Initial_DF_Min,
                    APDUResponses = Processor.ApplyAPDUs(reader, InitialAPDULists.DesfireMinimal.APDUCommands)
                })));
                var changed = answer(Processor.ModifyCard(new ModifyCardRequest { SessionKey = read.SessionKey, SetShellStatus = new XSD.SetShellStatus { Blocked = true } }));
                Processor.EndSession(new XSD.EndSessionRequest { SessionKey = read.SessionKey });
                Tap(card);

                Assert.Empty(read.Errors);
                Assert.NotNull(read.BeanHopperSessionKey);
                Assert.Equal(Nexus, read.ShellDetails.ISRN);
                Assert.Equal(new[] { 8220, 100, 8313 }, OIDs(read));
                Assert.True(Assert.IsType<PollForCardResponse>(changed).ShellDetails.Blocked);
                Assert.True(Processor.PollForCard("", true).ShellDetails.Blocked);
            });
        }

        [Fact]
        public void AShellCreatedOnABlankCardReadsBackAsThatShell()
        {
            WithBeanHopper(AllProducts, () =>
            {
                var card = Tap(PollForCardTests.CardFile("uid 04A1B2C3D4E5F8\n"));
                var blank = Processor.PollForCard("", false);
                var shell = blank.ShellDetails.CardCapabilities.CreatableShells.Single();
                var response = (PollForCardResponse)Processor.ModifyCard(new ModifyCardRequest
                {
                    SessionKey = blank.SessionKey,
                    CreateShellOID = shell.OID,
                    CreateShellMCRN = "1234 5674",
                    CreateShellExpiryDate = PollForCardTests.Today.AddYears(5)
                });
                var session = StatusResponse.Current.Sessions.First(x => x.SessionKey == blank.SessionKey);
                Tap(card);
                var readBack = Processor.PollForCard("", true);

                Assert.True(blank.ShellDetails.Blank);
                Assert.Equal(154, shell.OID);
                Assert.Empty(response.Errors);
                Assert.Equal("633597015420000006", response.ShellDetails.ISRN);
                Assert.False(readBack.ShellDetails.Blank);
                Assert.Equal(response.ShellDetails.ISRN, readBack.ShellDetails.ISRN);
                Assert.Equal("12345674", StatusResponse.Current.Sessions.First(x => x.SessionKey == readBack.SessionKey).ParsedShell.MCRNString);
                // the application key is now the BeanHopper's write key
                Assert.Contains("key 00 " + Convert.ToHexString(session.CreateShellResponse.WriteKey), File.ReadAllLines(card));
            });
        }

        [Fact]
        public void AShellIsRefusedForAPastExpiryOrAWrongMCRNBeforeTheCardIsTouched()
        {
            WithBeanHopper(AllProducts, () =>
            {
                var card = Tap(PollForCardTests.CardFile("uid 04A1B2C3D4E5F8\n"));
                var key = Processor.PollForCard("", false).SessionKey;
                Func<string, DateTime, string> refusal = (mcrn, expiry) => ((PollForCardResponse)Processor.ModifyCard(new ModifyCardRequest
                {
                    SessionKey = key, CreateShellOID = 154, CreateShellMCRN = mcrn, CreateShellExpiryDate = expiry
                })).Errors.Single();
                var future = PollForCardTests.Today.AddYears(5);

                Assert.Equal("The shell expiry must be in the future", refusal("12345674", PollForCardTests.Today.AddDays(-1)));
                Assert.Equal("The specified MCRN has an incorrect character: A", refusal("1234A674", future));
                Assert.EndsWith("The MCRN with the correct check digit is 12345674", refusal("12345675", future));
                Assert.Equal(new[] { "uid 04A1B2C3D4E5F8" }, File.ReadAllLines(card));
            });
        }

        [Fact]
        public void AVerifiedMifare4KReadGivesItsSeasonAndReportsAProductTheBeanHopperDoesNotServe()
        {
            WithBeanHopper("media 3 633597 154 0 0\nproduct 8220 22 1\n", () =>
            {
                var card = new CardBuilder(fvc: 3).AddSeason(8220, PollForCardTests.Today, PollForCardTests.Today.AddMonths(1)).AddStoredValue(8313, 1250, PollForCardTests.Today.AddYears(2));
                var read = ReadRemotely(InitialAPDULists.Mifare4KMinimal, x => x.INSValue == 0xCA ? new byte[] { 0xC3, 0xB2, 0xA1, 0x04 } : x.INSValue == 0xB0 ? card.MifareBlock(x.P2Value) : new byte[0]);

                Assert.Empty(read.Errors);
                Assert.Equal(Nexus, read.ShellDetails.ISRN);
                Assert.Equal(new[] { 8220, 8313 }, OIDs(read));
                Assert.Equal(5600u, ((TYP22ProductDetail)read.ShellDetails.Products[0].ProductDetails).AmountPaid);
                Assert.Equal(new[] { "Product 1 (OID 8313, TYP 2, PTYP 0) is not served by this BeanHopper" }, read.ChangesList.Select(x => x.Error).ToArray());
            });
        }

        [Fact]
        public void AVerifiedUltralightReadMarksAProductTheBeanHopperDoesNotServeUnverified()
        {
            WithBeanHopper(AllProducts, () =>
            {
                var pages = new CardBuilder().AddEntitlement(16, 29, 100, PollForCardTests.Today.AddYears(1)).UltralightPages();
                var read = ReadRemotely(InitialAPDULists.UltralightFull, x => pages.Skip(x.P2Value * 4).Take(16).ToArray());
                var session = StatusResponse.Current.Sessions.First(x => x.SessionKey == read.SessionKey);

                Assert.Empty(read.Errors);
                Assert.NotNull(read.BeanHopperSessionKey);
                Assert.False(session.ParsedShell.ITSODirectory.DirectoryEntries[0].Verified);
            });
        }
    }
}
