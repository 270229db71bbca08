using System.Collections.Generic;
using Selleno.Android.Xamarin.PopcardChecker.Data.POCO;
using Selleno.Velrirel.Barista.Communications;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Product = Selleno.Velrirel.Barista.Communications.Product;

namespace Selleno.Android.Xamarin.PopcardChecker.Interfaces
{
    /// <summary>
    /// Matches a card's products and transient tickets against the local database at dbPath.
    /// </summary>
    internal interface IService
    {
        IList<PopcardProduct> GetProductMatches(IList<Product> products, IList<TransientTicket> transientTickets, string dbPath);
    }
}
