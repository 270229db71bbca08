using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Nfc;
using Selleno.Android.Xamarin.PopcardChecker;
using Selleno.Android.Xamarin.PopcardChecker.Activities;
using Xunit;

namespace Selleno.Tests
{
    /// <summary>
    /// The app as the phone runs it: its Application, then ScanCardActivity, then taps.
    /// </summary>
    public class PopcardCheckerTests
    {
        static readonly DateTime Today = PollForCardTests.Today;
        const string NotRecognised = "The Pop card checker does not recognise your card.\nPlease try again.";

        public static string NewDataDirectory()
        {
            var path = Path.Combine(Path.GetTempPath(), "popcard-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(path, "Documents"));
            return path;
        }

        static ActivityThread Start(bool nfc = true, string dataDirectory = null)
        {
            var host = new ActivityThread { NfcEnabled = nfc, DataDirectory = dataDirectory ?? NewDataDirectory() };
            host.Start(typeof(PopcardCheckerApplication), typeof(ScanCardActivity));
            return host;
        }

        static string Tap(ActivityThread host, CardBuilder card)
        {
            Assert.True(host.Tap(PollForCardTests.CardFile(card.ToCardFile())));
            return host.Screen();
        }

        [Fact]
        public void TheAppStartsWithThePrompt()
        {
            Assert.Equal("Touch your Pop card with your NFC enabled phone.", Start().Screen());
        }

        [Fact]
        public void WithNfcOffAToastShowsAndTheWirelessSettingsOpen()
        {
            var host = Start(nfc: false);
            Assert.Contains("NFC is turned off. Please turn it on to check your card.", host.Toasts);
            Assert.StartsWith("[system screen: android.settings.WIRELESS_SETTINGS]", host.Screen());
        }

        [Fact]
        public void TheNexusCardShowsEachProductAndPagesThroughThem()
        {
            var host = Start();
            var season = Tap(host, PollForCardTests.NexusCard());

            Assert.IsType<ProductViewActivity>(host.ForegroundActivity);
            Assert.Equal(string.Join("\n",
                "Product: Metro season ticket from Haymarket, zones A and B",
                "Starts: " + Today.ToString("dd MMMM yyyy"),
                "Expires: " + Today.AddMonths(1).ToString("dd MMMM yyyy"),
                "Zones:",
                "[image: zone_a_b]",
                "Station: Monument",
                "Date: " + Today.AddDays(-1).ToString("dd MMMM yyyy"),
                "Time: 17:00",
                "Card number: 1234 5674",
                "[Next]"), season);

            host.Press("nextProductButton");
            var entitlement = host.Screen();
            Assert.StartsWith("Concessionary travel pass\nStarts: N/A\nExpires: " + Today.AddYears(1).ToString("dd MMMM yyyy"), entitlement);
            Assert.EndsWith("[Back]\n[Next]", entitlement);

            host.Press("nextProductButton");
            var storedValue = host.Screen();
            Assert.StartsWith("Stored value\nValue: £12.50\nStation: Monument", storedValue);
            Assert.EndsWith("[Back]", storedValue);

            host.Press("previousProductButton");
            Assert.Equal(entitlement, host.Screen());
        }

        [Fact]
        public void AProductWithoutAZoneShowsNoZoneOfTheProductBeforeIt()
        {
            var data = NewDataDirectory();
            var database = Path.Combine(data, "Documents", "PopCardChecker3");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "raw", "PopCardProductRepository"), database);
            using (var db = new SQLite.SQLiteConnection(database))
            {
                db.Execute("UPDATE Product SET ZoneImage=? WHERE LocDef=?", "Zone A only", "CB0400001234");
                db.Execute("UPDATE Product SET ZoneImage=? WHERE LocDef=?", "", "CB0400005678");
            }
            var card = new CardBuilder()
                .AddSeason(8220, Today, Today.AddMonths(1))
                .AddSeason(8220, Today.AddDays(-1), Today.AddMonths(1), nlc: CardBuilder.OtherStationNLC);
            var host = Start(dataDirectory: data);
            Assert.Contains("Zones:Zone A only\n", Tap(host, card));

            host.Press("nextProductButton");
            Assert.Contains("Metro season ticket from Monument, all zones", host.Screen());
            Assert.DoesNotContain("Zone A only", host.Screen());
        }

        [Fact]
        public void TheBlockedCardOpensTheBlockedScreenAndATapThereReadsAgain()
        {
            var host = Start();
            Assert.Contains("This card has been blocked.", Tap(host, PollForCardTests.NexusCard(blocked: true)));
            Assert.IsType<BlockedCardActivity>(host.ForegroundActivity);

            Tap(host, PollForCardTests.NexusCard());
            Assert.IsType<ProductViewActivity>(host.ForegroundActivity);
        }

        [Fact]
        public void AnExpiredCardHasNoValidTickets()
        {
            var card = new CardBuilder()
                .AddSeason(8220, Today.AddMonths(-2), Today.AddDays(-1))
                .AddEntitlement(16, 30, 100, Today.AddDays(-1))
                .AddStoredValue(8313, 300, Today.AddDays(-1));
            Assert.Equal("Your card was read successfully.\n\nThere are no valid Metro tickets on your card.", Tap(Start(), card));
        }

        [Fact]
        public void CardsOfOtherOperatorsAndWithoutITSOAreNotRecognised()
        {
            var host = Start();
            Assert.Equal(NotRecognised, Tap(host, new CardBuilder(200).AddSeason(4321, Today, Today.AddMonths(1))));

            Assert.True(host.Tap(PollForCardTests.CardFile("uid 04A1B2C3D4E5FA\napp 0000F1\nfile 00 0102\n")));
            Assert.Equal(NotRecognised, host.Screen());
        }

        [Fact]
        public void ACardTakenAwayMidReadIsNotRecognised()
        {
            var host = Start();
            var tag = Tag.FromCardFile(PollForCardTests.CardFile(PollForCardTests.NexusCard().ToCardFile()));
            tag.RemoveAfter = 4;
            Assert.True(host.Tap(tag));
            Assert.Equal(NotRecognised, host.Screen());
        }

        [Fact]
        public void TheFirstStartCopiesTheDatabaseAndALaterStartKeepsIt()
        {
            var data = NewDataDirectory();
            var documents = Path.Combine(data, "Documents");
            File.WriteAllText(Path.Combine(documents, "PopCardChecker2"), "the previous version");
            Start(dataDirectory: data);

            var database = Path.Combine(documents, "PopCardChecker3");
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "raw", "PopCardProductRepository")), File.ReadAllBytes(database));
            Assert.False(File.Exists(Path.Combine(documents, "PopCardChecker2")));

            File.WriteAllText(database, "kept");
            Start(dataDirectory: data);
            Assert.Equal("kept", File.ReadAllText(database));
        }
    }
}
