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
    /// free localhost port. No BeanHopper stays registered after a test.
    /// </summary>
    public class BeanHopperTests
    {
        const string Media = "media 7 633597 154 2000000 10\n";
        const string AllProducts = "product 8220 22 1\nproduct 8313 2 0\nproduct * 16 30\n";

        static BeanHopperServer StartBeanHopper(string settings)
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var address = "http://localhost:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            var server = new BeanHopperServer();
            server.Start(address, PollForCardTests.CardFile(settings));
            StatusResponse.Current.AddBeanHopperEntry(address);
            BeanHopperCaller.Current.GetStatus();
            return server;
        }

        static CardAndroid TapNexusCard()
        {
            var reader = CardAndroid.StaticInstance;
            reader.AttachToTag(Tag.FromCardFile(PollForCardTests.CardFile(PollForCardTests.NexusCard().ToCardFile())));
            return reader;
        }

        [Fact]
        public void AVerifiedReadReportsAProductTheBeanHopperDoesNotServe()
        {
            try
            {
                using (StartBeanHopper(Media + "product 8220 22 1\nproduct * 16 30\n"))
                {
                    if (!StatusResponse.Current.LocalCardReaders.Contains(CardAndroid.StaticInstance))
                        StatusResponse.Current.LocalCardReaders.Add(CardAndroid.StaticInstance);
                    TapNexusCard();

                    var response = Processor.PollForCard("", false);
                    Processor.EndSession(new XSD.EndSessionRequest { SessionKey = response.SessionKey });

                    Assert.Empty(response.Errors);
                    Assert.Equal(new[] { 8220, 100, 8313 }, response.ShellDetails.Products.Select(x => x.OID).ToArray());
                    Assert.Equal(new[] { "Product 2 (OID 8313, TYP 2, PTYP 0) is not served by this BeanHopper" }, response.ChangesList.Select(x => x.Error).ToArray());
                }
            }
            finally
            {
                StatusResponse.Current.GetBeanHopperCallers(true);
            }
        }

        [Fact]
        public void ARemoteClientReadsACardThroughContinue()
        {
            try
            {
                using (StartBeanHopper(Media + AllProducts))
                {
                    // the test is the remote client: it applies Barista's APDUs to its card
                    var reader = TapNexusCard();
                    reader.Connect("", SHARE.Shared, PROTOCOL.Any);
                    var result = Processor.IdentifyITSOShell(new IdentifyCardRequest
                    {
                        APDUSet = APDUSet.Initial_DF_Min,
                        APDUResponses = Processor.ApplyAPDUs(reader, InitialAPDULists.DesfireMinimal.APDUCommands)
                    });
                    while (result is ResponseRequiringContinue)
                    {
                        var next = (ResponseRequiringContinue)result;
                        result = Processor.Continue(new ContinueRequest { SessionKey = next.SessionKey, APDUResponses = Processor.ApplyAPDUs(reader, next.APDUCommands) });
                    }
                    var response = Assert.IsType<PollForCardResponse>(result);
                    Processor.EndSession(new XSD.EndSessionRequest { SessionKey = response.SessionKey });

                    Assert.Empty(response.Errors);
                    Assert.Empty(response.ChangesList);
                    Assert.NotNull(response.BeanHopperSessionKey);
                    Assert.Equal("633597015412345674", response.ShellDetails.ISRN);
                    Assert.Equal(new[] { 8220, 100, 8313 }, response.ShellDetails.Products.Select(x => x.OID).ToArray());
                    Assert.Equal(1250, ((TYP2ProductDetail)response.ShellDetails.Products[2].ProductDetails).STRValue);
                }
            }
            finally
            {
                StatusResponse.Current.GetBeanHopperCallers(true);
            }
        }

        [Fact]
        public void AStoredValueChangeKeepsItsValueOnTheWayToTheBeanHopper()
        {
            var change = new ModifyTYP2Product { ProductIndex = 2, TYP2ProductDetail = new TYP2ProductDetail { STRValue = 1450 } };
            var sent = (XSD.ModifyTYP2Product)XSD.EntityBase<XSD.ModifyProduct>.Deserialize(change.Serialize());
            Assert.Equal(1450, sent.TYP2ProductDetail.STRValue);
        }
    }
}
