namespace Selleno.Velrirel.Barista.Communications
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using Selleno.Velrirel.BeanHopper.ITSO.Shell;
    using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
    using ProductDetail = Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.ProductDetail;

    /// <summary>
    /// What a card holds, as a client shows it: the ISRN, the block state and the products.
    /// </summary>
    public class ShellDetails : EntityBase<ShellDetails>
    {
        public ShellDetails()
        {
            Products = new List<Product>();
            CardCapabilities = new CardCapabilities();
        }

        [XmlAttribute]
        public string ISRN { get; set; }

        [XmlAttribute]
        public bool Blocked { get; set; }

        [XmlAttribute]
        public bool Blank { get; set; }

        public List<Product> Products { get; set; }

        public CardCapabilities CardCapabilities { get; set; }

        /// <summary>
        /// Takes the ISRN, the state and every product whose IPE could be parsed from the shell.
        /// </summary>
        public void PopulateFrom(ITSOShell shell)
        {
            if (shell == null)
                return;

            ISRN = shell.ISRN;
            Blank = shell.BlankMedia;
            Blocked = !shell.BlankMedia && shell.Blocked;
            Products.Clear();
            if (shell.BlankMedia)
                return;

            foreach (var entry in shell.Products.Where(x => x.ParsedIPE != null))
            {
                var product = new Product(entry);
                if (entry.ParsedIPE is IPETYP2)
                    product.ProductDetails = TYP2ProductDetail.FromIPE((IPETYP2)entry.ParsedIPE);
                else if (entry.ParsedIPE is IPETYP16)
                    product.ProductDetails = TYP16ProductDetail.FromIPE((IPETYP16)entry.ParsedIPE);
                else if (entry.ParsedIPE is IPETYP22)
                    product.ProductDetails = TYP22ProductDetail.FromIPE((IPETYP22)entry.ParsedIPE);
                else
                    product.ProductDetails = new ProductDetail { ExpiryDate = entry.ExpiryDate, IPEFormatRevision = entry.ParsedIPE.IPEFormatRevision };
                Products.Add(product);
            }
        }

        /// <summary>
        /// The products the BeanHopper product list allows to be created, and for blank media the
        /// shells that can be created on it.
        /// </summary>
        public void UpdateCardCapabilities(Session session)
        {
            CardCapabilities = new CardCapabilities();
            CardCapabilities.CreatableProducts.AddRange(BeanHopperProductRepository.Current.GetProducts(false).Product.Where(x => x.CreationAllowed).Select(x => new Product(x)));
            if (session.ParsedShell != null && session.ParsedShell.BlankMedia)
                CardCapabilities.CreatableShells.AddRange(StatusResponse.Current.GetCreatableShells(session.ParsedShell.FVC));
        }
    }

    /// <summary>
    /// What can still be created on a card.
    /// </summary>
    public class CardCapabilities : EntityBase<CardCapabilities>
    {
        public CardCapabilities()
        {
            CreatableProducts = new List<Product>();
            CreatableShells = new List<CreatableShell>();
        }

        public List<Product> CreatableProducts { get; set; }

        public List<CreatableShell> CreatableShells { get; set; }
    }

    /// <summary>
    /// A shell, by issuer and operator, that a BeanHopper can create.
    /// </summary>
    public class CreatableShell : EntityBase<CreatableShell>
    {
        [XmlAttribute]
        public uint IIN { get; set; }

        [XmlAttribute]
        public ushort OID { get; set; }
    }
}
