namespace Selleno.Velrirel.Barista.Communications
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;

    /// <summary>
    /// Asks Barista to change the card of a session: products to create, delete and modify, the
    /// block state, or a new shell on blank media.
    /// </summary>
    [XmlRoot(IsNullable = false)]
    public class ModifyCardRequest : EntityBase<ModifyCardRequest>
    {
        public ModifyCardRequest()
        {
            CreateProducts = new List<CreateProduct>();
            DeleteProducts = new List<ProductId>();
            ModifyProducts = new List<ModifyProduct>();
            FulfilProductOrder = new List<int>();
        }

        public List<CreateProduct> CreateProducts { get; set; }
        public List<ProductId> DeleteProducts { get; set; }
        public List<ModifyProduct> ModifyProducts { get; set; }
        public List<int> FulfilProductOrder { get; set; }
        public SetShellStatus SetShellStatus { get; set; }

        [XmlAttribute]
        public bool OverrideDeleteRules { get; set; }

        [XmlAttribute]
        public string SessionKey { get; set; }

        public DateTime? CreateShellExpiryDate { get; set; }

        [XmlAttribute]
        public ushort CreateShellOID { get; set; }

        [XmlAttribute]
        public string CreateShellISRN { get; set; }

        [XmlAttribute]
        public string CreateShellMCRN { get; set; }
    }
}
