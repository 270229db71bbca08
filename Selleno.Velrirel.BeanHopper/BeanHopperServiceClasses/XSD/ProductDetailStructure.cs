/*
 * Defines two records, ProductDetail and BankDetails, each shaped for both XmlSerializer and
 * DataContractSerializer through paired attributes on every property. Each property is a plain
 * getter and setter over a private field, so neither class checks or converts values. What differs
 * between properties is only how each is written to XML: as a child element or as an attribute,
 * and whether null is written as nil or left out.
 */
using System.Runtime.Serialization;
using TYP2ProductDetail = Selleno.Velrirel.Barista.Communications.TYP2ProductDetail;
using TYP16ProductDetail = Selleno.Velrirel.Barista.Communications.TYP16ProductDetail;
using TYP22ProductDetail = Selleno.Velrirel.Barista.Communications.TYP22ProductDetail;

namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD {
    
    
    /// <summary>
    /// The XmlInclude entries let XmlSerializer accept the listed types wherever a ProductDetail is
    /// expected, marking each with xsi:type; a derived type not on this list makes XmlSerializer
    /// fail. The XML root element is named ProductDetails while the data contract is named
    /// ProductDetail, so the two serializers use different names for the same object.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(TYP23ProductDetail))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(TYP22ProductDetail))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(TYP29ProductDetail))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(TYP2ProductDetail))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(TYP16ProductDetail))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(TYP27ProductDetail))]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute()]
    [global::System.Xml.Serialization.XmlRootAttribute("ProductDetails", IsNullable=false)]
    [DataContract(Name="ProductDetail", Namespace="")]
	public class ProductDetail : EntityBase<ProductDetail> {
        
        private System.Nullable<System.DateTime> expiryDateField;
        
        private System.Nullable<uint> iINField;
        
        private byte iPEFormatRevisionField;
        
        private bool blockedField;
        
        public ProductDetail() {
            // Sets 0, the same value named by DefaultValue on IPEFormatRevision, so a new object
            // leaves that attribute out when written, and one read from XML without it also holds
            // 0.
            this.iPEFormatRevisionField = 0;
        }
        
        /// <summary>
        /// IsNullable=true makes a null ExpiryDate come out as an empty element marked xsi:nil
        /// rather than be left out; with no DataType given, the full date and time is written.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [DataMember]
        public System.Nullable<System.DateTime> ExpiryDate {
            get {
                return this.expiryDateField;
            }
            set {
                this.expiryDateField = value;
            }
        }
        
        /// <summary>
        /// Also nillable, so null and 0 stay distinct in the XML: null writes an xsi:nil element,
        /// while 0 writes an element holding 0.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [DataMember]
        public System.Nullable<uint> IIN {
            get {
                return this.iINField;
            }
            set {
                this.iINField = value;
            }
        }
        
        /// <summary>
        /// Because a value equal to DefaultValue is not written, revision 0 produces no attribute
        /// and revision 3 produces IPEFormatRevision=3; reading XML without the attribute leaves
        /// the constructor's 0 in place.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [global::System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        [DataMember]
        public byte IPEFormatRevision {
            get {
                return this.iPEFormatRevisionField;
            }
            set {
                this.iPEFormatRevisionField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public bool Blocked {
            get {
                return this.blockedField;
            }
            set {
                this.blockedField = value;
            }
        }
    }
    
    /// <summary>
    /// Has no XmlRoot, so when written on its own XmlSerializer names the root element after the
    /// class; the data contract uses the same name with an empty namespace.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [global::System.SerializableAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute()]
    [DataContract(Name="BankDetails", Namespace="")]
	public class BankDetails : EntityBase<BankDetails> {
        private System.Nullable<System.DateTime> expiryDateField;
        
        private System.Nullable<System.DateTime> startDateField;
        
        private string bankNameField;
        
        private byte[] bankACNumberField;
        
        private ushort issueNumberField;
        
        /// <summary>
        /// DataType date writes only the calendar day, so any time of day set on ExpiryDate or
        /// StartDate is lost in an XML round trip; null is written as a nil element.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        [DataMember]
        public System.Nullable<System.DateTime> ExpiryDate {
            get {
                return this.expiryDateField;
            }
            set {
                this.expiryDateField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        [DataMember]
        public System.Nullable<System.DateTime> StartDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public string BankName {
            get {
                return this.bankNameField;
            }
            set {
                this.bankNameField = value;
            }
        }
        
        /// <summary>
        /// hexBinary writes each byte as two hex digits, e.g. bytes 0x0A and 0xFF become 0AFF; the
        /// getter hands back the stored array itself, so changing its bytes changes this object's
        /// value.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
        [DataMember]
        public byte[] BankACNumber {
            get {
                return this.bankACNumberField;
            }
            set {
                this.bankACNumberField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public ushort IssueNumber {
            get {
                return this.issueNumberField;
            }
            set {
                this.issueNumberField = value;
            }
        }
    }
}
