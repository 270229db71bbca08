using System;
using System.Collections.Generic;
using System.Linq;
using Selleno.Android.Xamarin.PopcardChecker.Constants;
using Selleno.Android.Xamarin.PopcardChecker.Data.POCO;
using Selleno.Android.Xamarin.PopcardChecker.Interfaces;
using Selleno.Velrirel.Barista.Communications;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.EnumTypes;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using TinyIoC;
using Product = Selleno.Velrirel.Barista.Communications.Product;

namespace Selleno.Android.Xamarin.PopcardChecker.Services
{
    public class ProductService : IService
    {
        private readonly IRepository _productRepository;

        public ProductService()
        {
            _productRepository = TinyIoCContainer.Current.Resolve<IRepository>();
        }

        /// <summary>
        /// Every product is paired with the same list: all transient tickets whose TTLength is
        /// non-zero, whatever product they came with. Each product is a dictionary key, so the same
        /// Product instance twice would throw on Add.
        /// </summary>
        public IList<PopcardProduct> GetProductMatches(IList<Product> products, IList<TransientTicket> transientTickets, string dbPath)
        {
            var productTicketMappings = new Dictionary<Product, IList<TransientTicket>>();
            for (var index = 0; index < products.Count; index++)
            {
                var product = products[index];

                var ticketsForProductCurrentIndex = transientTickets.Where(x=>x.TTLength != 0).ToList();
                productTicketMappings.Add(product, ticketsForProductCurrentIndex);    
            }

            // The first filter keeps only Nexus product OIDs or the e-purse and bankcard TYP/PTYP
            // pairs. The second keeps purse, bankcard and stored-value products whatever their
            // ExpiryDate; other products need ExpiryDate of today or later.
            var filteredMappings = productTicketMappings
                .Where(x => NexusConstants.NexusProductOIDs().Contains(x.Key.OID) 
                || x.Key.TYP == (int)TicketType.TransitBankedEPurse && x.Key.PTYP == 30
                || x.Key.TYP == (int)TicketType.TransitBankedEPurse && x.Key.PTYP == 29
                || x.Key.TYP == (int)TicketType.EMVBankcard && x.Key.PTYP == 29)
                .Where(x => x.Key.TYP == (int)TicketType.TransitBankedEPurse || x.Key.TYP == (int)TicketType.EMVBankcard || x.Key.TYP == (int)TicketType.StoredValue || x.Key.ExpiryDate >= DateTime.Today)
                .Where(x => x.Key.TYP != (int)TicketType.TransitBankedEPurse && x.Key.TYP != (int)TicketType.EMVBankcard && x.Key.TYP != (int)TicketType.StoredValue || (x.Key.TYP == (int)TicketType.StoredValue ? x.Key.ProductDetails.ExpiryDate >= DateTime.Today : ((TYP16ProductDetail)x.Key.ProductDetails).EntitlementExpiryDate >= DateTime.Today))
                .ToDictionary(x => x.Key, x => x.Value);

            // Returns null, not an empty list, when nothing survives, so callers must check for
            // null.
            return !filteredMappings.Any() ? null : _productRepository.GetProductMatches(filteredMappings, dbPath);
        }

    }
}
