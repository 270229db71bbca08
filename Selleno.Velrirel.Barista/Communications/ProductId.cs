namespace Selleno.Velrirel.Barista.Communications
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
    public class ProductId : EntityBase<ProductId>
    {
        private uint iSAM_IDField;

        private uint iSAM_SeqField;

        private byte productIndexField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ISAM_ID
        {
            get
            {
                return this.iSAM_IDField;
            }
            set
            {
                if ((this.iSAM_IDField.Equals(value) != true))
                {
                    this.iSAM_IDField = value;
                    this.OnPropertyChanged("ISAM_ID");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ISAM_Seq
        {
            get
            {
                return this.iSAM_SeqField;
            }
            set
            {
                if ((this.iSAM_SeqField.Equals(value) != true))
                {
                    this.iSAM_SeqField = value;
                    this.OnPropertyChanged("ISAM_Seq");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte ProductIndex
        {
            get
            {
                return this.productIndexField;
            }
            set
            {
                if ((this.productIndexField.Equals(value) != true))
                {
                    this.productIndexField = value;
                    this.OnPropertyChanged("ProductIndex");
                }
            }
        }
    }
}
