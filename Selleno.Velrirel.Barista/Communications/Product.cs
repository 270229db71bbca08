namespace Selleno.Velrirel.Barista.Communications
{
    using System;
    using System.Xml.Serialization;
    using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
    using ProductDetail = Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.ProductDetail;

    /// <summary>
    /// A product on a card, or one that can be put on it, with its type specific details.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class Product : EntityBase<Product>
    {
        public Product()
        {
        }

        public Product(Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.Product product)
        {
            OID = product.OID;
            TYP = product.TYP;
            PTYP = product.PTYP;
        }

        /// <summary>
        /// A product on the card; one without an expiry date never expires.
        /// </summary>
        public Product(IPEDirectoryEntry entry)
        {
            OID = entry.OID;
            TYP = entry.TYP;
            PTYP = entry.PTYP;
            ExpiryDate = entry.ExpiryDate ?? DateTime.MaxValue;
        }

        [XmlAttribute]
        public int OID { get; set; }

        [XmlAttribute]
        public byte TYP { get; set; }

        [XmlAttribute]
        public byte PTYP { get; set; }

        [XmlAttribute]
        public DateTime ExpiryDate { get; set; }

        public ProductDetail ProductDetails { get; set; }
    }
}
