using System;
using System.Linq;
using System.Collections.Generic;

using Common.Logging;

using Selleno.Velrirel.Barista.Android.Data.POCO;
using Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;

using System.Threading;

namespace Selleno.Velrirel.Barista
{
    /// <summary>
    /// The Bean Hopper product repository, acting as a singleton providing access to the
    /// product list.
    /// </summary>
    public class BeanHopperProductRepository
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(BeanHopperProductRepository));

        private static BeanHopperProductRepository _current = null;
        private Products _products;

        private bool _fetchingProducts = false;
        private DateTime _lastProductLoadTime;
        private Thread _fetchingThread;

        private int _productTimeout;

        /// <summary>
        /// Return the current, singleton instance of the Barista product repository.
        /// </summary>
        /// <value>The current product repository.</value>
        public static BeanHopperProductRepository Current
        {
            get
            {
                // Fast path without locking once the instance exists; the check is repeated under
                // the lock so two first callers cannot both create one.
                if (_current != null)
                    return _current;

                // The static logger serves as the lock object because it exists before any
                // instance does.
                lock (Log)
                {
                    if (_current != null)
                        return _current;

                    _current = new BeanHopperProductRepository();

                    return _current;
                }
            }
        }

        /// <summary>
        /// Gets or sets the android SQL database path. This is a path to the Anroid Bean
        /// Hopper database file.
        /// </summary>
        /// <value>The android SQL database path.</value>
        public string AndroidSqlDatabasePath { get; set; }

        protected Products Products
        {
            get
            {
                // The first load runs synchronously on the calling thread, so the first caller
                // waits for the database read.
                if (_products == null)
                {
                    lock (this)
                    {
                        if (_products != null)
                            return _products;

                        DoUpdateProducts();
                        return _products;
                    }
                }

                // A timeout of zero is treated as unset and becomes 30 minutes; nothing else shown
                // ever assigns this field.
                if (_productTimeout == 0)
                {
                    _productTimeout = 30;
                }

                // A stale list is still returned at once while a background thread reloads it. For
                // example, a load at 10:00 makes the read at 10:31 start a refresh and still
                // return the 10:00 list.
                if ((DateTime.Now.Subtract(_lastProductLoadTime).TotalMinutes > _productTimeout) && !_fetchingProducts)
                {
                    lock (this)
                    {
                        // Checked again under the lock so that only one refresh thread starts when
                        // several readers see a stale list.
                        if (!_fetchingProducts)
                        {
                            _fetchingProducts = true;
                            _fetchingThread = new Thread(DoUpdateProducts);
                            _fetchingThread.Start();
                        }
                    }
                }

                    return _products;
            }
        }

        /// <summary>
        /// Gets the products.
        /// </summary>
        /// <returns>The products.</returns>
        /// <param name="forceRefresh">Set to <c>true</c> to force the products to be reloaded.</param>
        public Products GetProducts(bool forceRefresh = false)
        {
            if (forceRefresh)
            {
                lock (this)
                {
                    // Clearing the list makes the next read of Products reload it synchronously
                    // instead of in the background.
                    _products = null;
                }
            }

            return Products;
        }

        /// <summary>
        /// Does the actual production fetching.
        /// </summary>
        public void DoUpdateProducts()
        {
            try
            {
                _fetchingProducts = true;

                // The new list is filled before it replaces the shared one, so readers without the
                // lock see either the old list or the whole new one.
                var products = new Products();

                // With no database path, the result is an empty product list, and the load time is
                // still stamped.
                if (!String.IsNullOrEmpty(AndroidSqlDatabasePath))
                {
                    using (var database = new SQLite.SQLiteConnection(AndroidSqlDatabasePath))
                    {
                        var androidProducts = database.Query<Android.Data.POCO.Product>("SELECT * FROM Products");

                        products.Product.AddRange(androidProducts.Select(x=> new BeanHopper.BeanHopperServiceClasses.XSD.Product()
                            {
                                ProductName = x.Name,
                                ProductVariant = x.ProductVariant,
                                OID = x.OID,
                                TYP = (byte)x.TYP,
                                PTYP = (byte)x.PTYP,
                                SellenoSTR = x.SellenoSTR,
                                ProductIndex = x.ProductID
                            }));
                    }
                }

                _products = products;
            }
            catch (Exception ex)
            {
                Log.Error("Error fetching product list from Bean Hopper Server", ex);
            }
            finally
            {
                // A failed refresh keeps the old list; a failed first load leaves an empty one.
                if (_products == null)
                    _products = new Products();

                // The load time is set even when nothing was read, so the next reload waits for
                // the full timeout again.
                _lastProductLoadTime = DateTime.Now;
                _fetchingProducts = false;
            }
        }
    }
}
