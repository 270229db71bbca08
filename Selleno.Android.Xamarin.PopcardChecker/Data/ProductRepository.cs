using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Util;
using SQLite;
using Selleno.Android.Xamarin.PopcardChecker.Constants;
using Selleno.Android.Xamarin.PopcardChecker.Data.POCO;
using Selleno.Android.Xamarin.PopcardChecker.Interfaces;
using Selleno.Velrirel.Barista.Communications;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.EnumTypes;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.Core.Helpers;
using Product = Selleno.Velrirel.Barista.Communications.Product;

namespace Selleno.Android.Xamarin.PopcardChecker.Data
{
    public class ProductRepository : IRepository
    {
        /// <summary>
        /// Opens its own connection to dbPath for each call. Results keep the iteration order of
        /// the dictionary. Products with no database match are dropped, except stored value, which
        /// is added without a lookup.
        /// </summary>
        public IList<PopcardProduct> GetProductMatches(IDictionary<Product, IList<TransientTicket>> products, string dbPath)
        {
            var matchingPopcardProducts = new List<PopcardProduct>();
            var wildcardProducts = NexusConstants.WildcardOidProducts();

            var dbConnection = new SQLiteConnection(dbPath, true);

            foreach (var product in products)
            {
                // Defaults match a row with PromotionCode "0" and an empty LocDef. Only Season
                // products override them.
                var promotionCode = NexusConstants.DefaultPromotionCode;
                var locDef = string.Empty;
                DatabaseLocationInformation locationInfo = null;
                DateTime? lastUsed = null;

                //We don't want to show last used so long as no tickets
                if (product.Value.Any())
                {
                    // Last used comes from the newest ticket by DateTimeStamp. A stamp of 0 leaves
                    // LastUsed null, but the location is still looked up.
                    var mostRecentTT = product.Value.OrderByDescending(x => x.DateTimeStamp).First();
                    if (mostRecentTT.DateTimeStamp != 0)
                    {
                        lastUsed = ITSODataConverter.DTSToDateTime((uint)mostRecentTT.DateTimeStamp);
                    }

                    // The destination is used when the ticket carries one, otherwise the origin.
                    // The first matching Location row wins, and it may be null.
                    var locationLocDef = mostRecentTT.TTBitMap2.DestinationStructurePresent ? mostRecentTT.DestinationTT.ToString() : mostRecentTT.OriginLocation.ToString();

                    locationInfo =
                    dbConnection.Query<DatabaseLocationInformation>("SELECT * FROM Location WHERE LocDef=?", locationLocDef).FirstOrDefault();
                }

                //Stripe for epurse
                var strValue = 0;

                switch (product.Key.TYP)
                {
                    case (int)TicketType.StoredValue:
                        // Stored-value products are always reported with an empty database Product
                        // and their STR value.
                        strValue = ((TYP2ProductDetail)product.Key.ProductDetails).STRValue;

                        matchingPopcardProducts.Add(new PopcardProduct()
                        {
                            BaristaProduct = product.Key,
                            PopCardProduct = new Data.POCO.Product(),
                            StrValue = strValue,
                            Location = new Location()
                            {
                                DatabaseLocationInformation = locationInfo,
                                LastUsed = lastUsed
                            }
                        });
                        break;
                    case (int)TicketType.Season:
                        // For Season tickets, PromotionCode and the hex of ValidFrom become the
                        // lookup keys. An unspecified product type then clears LocDef so it
                        // matches rows with an empty LocDef.
                        var transactionProduct = ((TYP22ProductDetail)product.Key.ProductDetails);
                        promotionCode = transactionProduct.PromotionCode.ToString(CultureInfo.InvariantCulture);
                        locDef = ByteArrayHelper.ByteArrayToHexString(transactionProduct.ValidFrom);

                        if (product.Key.PTYP == (int)TransactionProductType.UnspecifiedProduct)
                        {
                            locDef = string.Empty;
                        }
                        break;
                }

                //First we need to handle those wildcards
                var productOID = product.Key.OID.ToString(CultureInfo.InvariantCulture);
                var type = product.Key.TYP.ToString(CultureInfo.InvariantCulture);
                var proType = product.Key.PTYP.ToString(CultureInfo.InvariantCulture);

                // Wildcard TYP/PTYP pairs are matched against rows stored with an empty OID, so
                // any OID on the card finds them.
                if (wildcardProducts.Any(x => x.Key == product.Key.TYP && x.Value == product.Key.PTYP))
                {
                    productOID = string.Empty;
                }

                var popcardProducts = dbConnection.Query<Data.POCO.Product>(
                    "SELECT * FROM Product WHERE OID=? AND Typ=? AND PTyp=? AND PromotionCode=? AND LocDef=?", productOID,
                    type, proType, promotionCode, locDef);

                // Only the first matching row is used, even if several match.
                if (popcardProducts.Any())
                {
                    matchingPopcardProducts.Add(new PopcardProduct()
                    {
                        BaristaProduct = product.Key,
                        PopCardProduct = popcardProducts.FirstOrDefault(),
                        Location = new Location()
                        {
                            DatabaseLocationInformation = locationInfo,
                            LastUsed = lastUsed
                        }
                    });            
                }
            }

            return matchingPopcardProducts;
        }
    }
}
