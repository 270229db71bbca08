using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selleno.Android.Xamarin.PopcardChecker;
using Selleno.Android.Xamarin.PopcardChecker.Data;
using Selleno.Android.Xamarin.PopcardChecker.Services;
using Selleno.Velrirel.Barista.Communications;
using Selleno.Velrirel.BeanHopper.ITSO.Shell;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.Core.Helpers;
using Xunit;

namespace Selleno.Tests
{
    /// <summary>
    /// The rules the product screens rest on: which card products the service keeps, and how the
    /// repository matches them against the bundled database.
    /// </summary>
    public class ProductRulesTests
    {
        static readonly DateTime Today = DateTime.Today;

        static string Database()
        {
            var path = Path.GetTempFileName();
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "raw", "PopCardProductRepository"), path, true);
            return path;
        }

        static Product Season(int oid, DateTime expiry, byte ptyp = 1, byte promotionCode = 0, string nlc = CardBuilder.StationNLC)
        {
            return new Product
            {
                OID = oid, TYP = 22, PTYP = ptyp, ExpiryDate = expiry,
                ProductDetails = new TYP22ProductDetail { PromotionCode = promotionCode, ValidFrom = CardBuilder.Station(nlc).ToByteArray() }
            };
        }

        static Product Entitlement(byte typ, byte ptyp, DateTime expiry)
        {
            return new Product { OID = 4321, TYP = typ, PTYP = ptyp, ExpiryDate = Today.AddDays(-30), ProductDetails = new TYP16ProductDetail { EntitlementExpiryDate = expiry } };
        }

        static Product StoredValue(int oid, DateTime expiry)
        {
            return new Product { OID = oid, TYP = 2, ExpiryDate = expiry, ProductDetails = new TYP2ProductDetail { STRValue = 1250, ExpiryDate = expiry } };
        }

        static TransientTicket[] Tickets(CardBuilder card)
        {
            return new CyclicLog(card.CyclicLog).TransientTickets;
        }

        [Fact]
        public void TheServiceKeepsNexusAndWildcardProductsThatHaveNotExpired()
        {
            new PopcardCheckerApplication().OnCreate();
            var products = new List<Product>
            {
                Season(8220, Today),
                Season(8220, Today.AddDays(-1)),
                Season(4321, Today.AddDays(30)),
                Entitlement(16, 30, Today.AddDays(1)),
                Entitlement(16, 29, Today.AddDays(-1)),
                Entitlement(16, 12, Today.AddDays(1)),
                Entitlement(14, 29, Today),
                StoredValue(8313, Today.AddDays(1)),
                StoredValue(8313, Today.AddDays(-1)),
                StoredValue(154, Today.AddDays(1))
            };
            var matches = new ProductService().GetProductMatches(products, new TransientTicket[0], Database());

            Assert.Equal(new[] { products[0], products[3], products[6], products[7] }, matches.Select(x => x.BaristaProduct).ToArray());
            Assert.Null(new ProductService().GetProductMatches(new List<Product> { Season(4321, Today) }, new TransientTicket[0], Database()));
        }

        [Fact]
        public void TheRepositoryMatchesByOidTypePromotionAndLocation()
        {
            var noTickets = new List<TransientTicket>();
            var matches = new ProductRepository().GetProductMatches(new Dictionary<Product, IList<TransientTicket>>
            {
                { Season(8220, Today), noTickets },
                { Season(8220, Today, nlc: CardBuilder.OtherStationNLC), noTickets },
                { Season(8313, Today, 0, 3, CardBuilder.OtherStationNLC), noTickets },
                { Season(8313, Today, 0, 0), noTickets },
                { Entitlement(16, 30, Today), noTickets },
                { Entitlement(14, 29, Today), noTickets },
                { StoredValue(8313, Today), noTickets }
            }, Database());

            Assert.Equal(new[]
            {
                "Metro season ticket from Haymarket, zones A and B",
                "Metro season ticket from Monument, all zones",
                "Metro day saver",
                "Concessionary travel pass",
                "Contactless bank card",
                null
            }, matches.Select(x => x.PopCardProduct.Description).ToArray());
            Assert.Equal(1250, matches.Last().StrValue);
            Assert.Null(matches.Last().Location.LastUsed);
        }

        [Fact]
        public void LastUseComesFromTheNewestTicket()
        {
            var yesterday = Today.AddDays(-1);
            var tickets = Tickets(new CardBuilder()
                .AddTicket(yesterday.AddHours(17), CardBuilder.OtherStationNLC)
                .AddTicket(yesterday.AddHours(8), CardBuilder.StationNLC, CardBuilder.OtherStationNLC)
                .AddTicket(yesterday.AddHours(19), CardBuilder.StationNLC));
            var toMonument = Tickets(new CardBuilder().AddTicket(yesterday.AddHours(9), CardBuilder.StationNLC, CardBuilder.OtherStationNLC));

            var matches = new ProductRepository().GetProductMatches(new Dictionary<Product, IList<TransientTicket>>
            {
                { Season(8220, Today), tickets.Where(x => x.TTLength != 0).ToList() },
                { StoredValue(8313, Today), toMonument.Where(x => x.TTLength != 0).ToList() }
            }, Database());

            Assert.Equal(yesterday.AddHours(19), matches[0].Location.LastUsed);
            Assert.Equal("Haymarket", matches[0].Location.DatabaseLocationInformation.LocationDescription);
            Assert.Equal("Monument", matches[1].Location.DatabaseLocationInformation.LocationDescription);
        }
    }
}
