namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// The error a BeanHopper reply carries; Error is null when the call succeeded.
    /// </summary>
    public class ServerError : EntityBase<ServerError>
    {
        [XmlAttribute]
        public string Error { get; set; }

        public string Details { get; set; }
    }

    /// <summary>
    /// The block state a shell modification asks for.
    /// </summary>
    public class SetShellStatus : EntityBase<SetShellStatus>
    {
        [XmlAttribute]
        public bool Blocked { get; set; }
    }

    /// <summary>
    /// A batch of transaction records held for an ISAM.
    /// </summary>
    public class Batch : EntityBase<Batch>
    {
    }

    /// <summary>
    /// The product list a BeanHopper offers.
    /// </summary>
    [XmlRoot("Products", IsNullable = false)]
    public class Products : EntityBase<Products>
    {
        public Products()
        {
            Product = new List<Product>();
        }

        [XmlElement("Product")]
        public List<Product> Product { get; set; }
    }

    /// <summary>
    /// The products, and what may be done to each, that a card session needs an ISAM for.
    /// </summary>
    public class RequiredPermissions : EntityBase<RequiredPermissions>
    {
        public RequiredPermissions()
        {
            Product = new List<Product>();
        }

        [XmlElement("Product")]
        public List<Product> Product { get; set; }
    }
}
