using Selleno.Android.Xamarin.PopcardChecker.Data.POCO;
using System.Collections.Generic;
using Selleno.Velrirel.Barista.Communications;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Product = Selleno.Velrirel.Barista.Communications.Product;

namespace Selleno.Android.Xamarin.PopcardChecker.Interfaces
{
    /// <summary>
    /// Matches card products against the database at dbPath, given each product with its transient
    /// tickets.
    /// </summary>
    internal interface IRepository
    {
        IList<PopcardProduct> GetProductMatches(IDictionary<Product, IList<TransientTicket>> products, string dbPath);
    }
}
