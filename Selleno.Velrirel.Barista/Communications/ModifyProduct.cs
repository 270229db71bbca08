namespace Selleno.Velrirel.Barista.Communications
{
    using System;
    using System.Xml.Serialization;
    using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
    using TransactionType = Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.TransactionType;

    /// <summary>
    /// A change to the product at ProductIndex on the card; it goes to BeanHopper as the message
    /// of the same name.
    /// </summary>
    [XmlInclude(typeof(ModifySTRValue))]
    [XmlInclude(typeof(ModifyTYP2Product))]
    [XmlRoot("ProductToModify", IsNullable = false)]
    public class ModifyProduct : EntityBase<ModifyProduct>
    {
        [XmlElement(IsNullable = true)]
        public TransactionType? TransactionType { get; set; }

        public MethodOfPayment MethodOfPayment { get; set; }

        [XmlElement(IsNullable = true)]
        public DateTime? ExpiryDate { get; set; }

        [XmlAttribute]
        public string TransactionReference { get; set; }

        [XmlAttribute]
        public byte ProductIndex { get; set; }
    }

    /// <summary>
    /// A change to a stored value product: value added or taken, auto top up switched.
    /// </summary>
    public class ModifySTRValue : ModifyProduct
    {
        [XmlAttribute]
        public uint IncrementSTRValue { get; set; }

        [XmlAttribute]
        public uint DecrementSTRValue { get; set; }

        [XmlAttribute]
        public EnabledOrDisabled AutoTopUpState { get; set; }

        /// <summary>
        /// The TYP2 modification that leaves the stored value IPE as it is now.
        /// </summary>
        public ModifyTYP2Product ToITSOModify(IPETYP2 ipe)
        {
            return new ModifyTYP2Product { ProductIndex = ProductIndex, TYP2ProductDetail = TYP2ProductDetail.FromIPE(ipe) };
        }
    }

    /// <summary>
    /// A stored value product as it is to be written.
    /// </summary>
    public class ModifyTYP2Product : ModifyProduct
    {
        public TYP2ProductDetail TYP2ProductDetail { get; set; }
    }
}
