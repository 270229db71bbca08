/*
 * Defines the retail product catalogue records, each serializable by both XmlSerializer and
 * DataContractSerializer under one shared XML namespace. RetailProduct is the aggregate: it holds
 * three lists, of ITSOIdentification, RetailProductAttribute and RetailProductPricing entries,
 * written as repeated child elements. RetailProductType and RetailProductTypeCategory stand alone
 * and are tied to other records only by integer ids that nothing here resolves. Optional numbers
 * and dates are kept in nullable fields and exposed as a plain value plus a matching Specified
 * flag. Assigning the value marks it present, setting the flag to false clears it, and setting the
 * flag to true does nothing.
 */
using System.Runtime.Serialization;
using Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;

namespace Selleno.Velrirel.BeanHopper.VelrirelServiceClasses.API {
    
    
    /// <summary>
    /// AnonymousType together with XmlRoot lets XmlSerializer write a RetailProduct as a root
    /// element in the shared namespace; the data contract uses that same namespace, unlike
    /// ProductDetail, whose contract namespace is empty.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://dev.service.example/Velrirel/API.xsd")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="https://dev.service.example/Velrirel/API.xsd", IsNullable=false)]
    [DataContract(Name= "RetailProduct", Namespace = "https://dev.service.example/Velrirel/API.xsd")]
	public class RetailProduct : EntityBase<RetailProduct> {
        /// <summary>
        /// Name and Description carry no XML markers, so XmlSerializer writes them as child
        /// elements, while the id, reference, flag and type fields below are written as attributes.
        /// </summary>
        private string nameField;
        
        private string descriptionField;
        
        private System.Collections.Generic.List<ITSOIdentification> iTSOIdentificationField;

        private System.Collections.Generic.List<RetailProductAttribute> retailProductAttributeField;
        
        private System.Collections.Generic.List<RetailProductPricing> retailProductPricingField;
        
        private int productIdField;
        
        private System.Guid productReferenceField;
        
        private bool activeField;
        
        /// <summary>
        /// Null means no parent; kept nullable so the Specified pattern below can tell an unset
        /// parent from a parent id of 0.
        /// </summary>
        private System.Nullable<int> parentProductIdField;
        
        private int productTypeIdField;
        
        /// <summary>
        /// Creating the three lists up front lets callers Add items without null checks and lets
        /// XmlSerializer append the elements it reads. DataContractSerializer does not run
        /// constructors, so a list missing from contract data stays null, and the setters below
        /// also accept null.
        /// </summary>
        public RetailProduct() {
            this.retailProductPricingField = new System.Collections.Generic.List<RetailProductPricing>();
            this.retailProductAttributeField = new System.Collections.Generic.List<RetailProductAttribute>();
            this.iTSOIdentificationField = new System.Collections.Generic.List<ITSOIdentification>();
        }
        
        [DataMember]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [DataMember]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <summary>
        /// Each item becomes its own ITSOIdentification element directly under the product with no
        /// wrapper element, so an empty list writes nothing and reads back as the empty list made
        /// by the constructor.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("ITSOIdentification")]
        [DataMember]
        public System.Collections.Generic.List<ITSOIdentification> ITSOIdentification {
            get {
                return this.iTSOIdentificationField;
            }
            set {
                this.iTSOIdentificationField = value;
            }
        }
        
        /// <summary>
        /// Same element-per-item layout; items are written and read back in list order.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("RetailProductAttribute")]
        [DataMember]
        public System.Collections.Generic.List<RetailProductAttribute> RetailProductAttribute {
            get {
                return this.retailProductAttributeField;
            }
            set {
                this.retailProductAttributeField = value;
            }
        }
        
        /// <summary>
        /// Same layout again; nothing here checks that pricing entries have distinct indexes or
        /// non-overlapping dates.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("RetailProductPricing")]
        [DataMember]
        public System.Collections.Generic.List<RetailProductPricing> RetailProductPricing {
            get {
                return this.retailProductPricingField;
            }
            set {
                this.retailProductPricingField = value;
            }
        }
        
        /// <summary>
        /// Written even when 0, so an id that was never assigned is indistinguishable from an id of
        /// 0.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public int ProductId {
            get {
                return this.productIdField;
            }
            set {
                this.productIdField = value;
            }
        }
        
        /// <summary>
        /// A product whose reference was never assigned holds Guid.Empty, and that value is still
        /// written.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public System.Guid ProductReference {
            get {
                return this.productReferenceField;
            }
            set {
                this.productReferenceField = value;
            }
        }
        
        /// <summary>
        /// Written for both values; a new product is inactive because the field starts false.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public bool Active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
        
        /// <summary>
        /// The getter turns a missing parent into 0, so the value alone is ambiguous; check
        /// ParentProductIdSpecified. The setter always stores a value. For example, a new product
        /// reads 0 with Specified false and writes no attribute, but after ParentProductId = 0
        /// Specified becomes true and parentProductId 0 is written.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public int ParentProductId {
            get {
                if (this.parentProductIdField.HasValue) return this.parentProductIdField.Value;
                else return 0;
            }
            set {
                this.parentProductIdField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps this flag out of the XML; XmlSerializer uses the NameSpecified
        /// convention to decide whether to write ParentProductId and sets the flag when it reads
        /// the attribute. DataContractSerializer does write it, and by its default alphabetical
        /// order reads ParentProductId first. Data holding ParentProductId 0 with this flag false
        /// therefore sets the field to 0, then clears it back to null.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember]
        public bool ParentProductIdSpecified {
            get {
                return this.parentProductIdField.HasValue;
            }
            set {
                if (value == false) {
                    this.parentProductIdField = null;
                }
            }
        }
        
        /// <summary>
        /// Refers to a RetailProductType only by id; 0 when never assigned, and always written.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public int ProductTypeId {
            get {
                return this.productTypeIdField;
            }
            set {
                this.productTypeIdField = value;
            }
        }
    }
    
    /// <summary>
    /// Can be written as a root element of its own; nested under RetailProduct, the element name
    /// set on that list applies.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://dev.service.example/Velrirel/API.xsd")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="https://dev.service.example/Velrirel/API.xsd", IsNullable=false)]
    [DataContract(Name = "ITSOIdentification", Namespace = "https://dev.service.example/Velrirel/API.xsd")]
	public class ITSOIdentification : EntityBase<ITSOIdentification> {
        /// <summary>
        /// Rules has no XML marker, so it is a child element, and a null value leaves the element
        /// out.
        /// </summary>
        private string rulesField;
        
        private int iTSOIdentificationIdField;
        
        private int oIDField;
        
        private int tYPField;
        
        private int pTYPField;
        
        private System.Nullable<System.DateTime> startDateField;
        
        private System.Nullable<System.DateTime> endDateField;

        [DataMember]
        public string Rules {
            get {
                return this.rulesField;
            }
            set {
                this.rulesField = value;
            }
        }
        
        /// <summary>
        /// ITSOIdentificationId, OID, TYP and PTYP are plain ints written as attributes, holding 0
        /// until assigned; nothing here checks their range.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public int ITSOIdentificationId {
            get {
                return this.iTSOIdentificationIdField;
            }
            set {
                this.iTSOIdentificationIdField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public int OID {
            get {
                return this.oIDField;
            }
            set {
                this.oIDField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public int TYP {
            get {
                return this.tYPField;
            }
            set {
                this.tYPField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public int PTYP {
            get {
                return this.pTYPField;
            }
            set {
                this.pTYPField = value;
            }
        }
        
        /// <summary>
        /// With no DataType given, the full date and time is written. When the field is null the
        /// getter returns new DateTime(), which is DateTime.MinValue, so StartDate alone cannot
        /// tell an unset date from MinValue; check StartDateSpecified. Any assignment, even of
        /// MinValue, marks the date present.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public System.DateTime StartDate {
            get {
                if (this.startDateField.HasValue) return this.startDateField.Value;
                else return new System.DateTime();
            }
            set {
                this.startDateField = value;
            }
        }
        
        /// <summary>
        /// Not written by XmlSerializer; it decides whether the StartDate attribute appears and is
        /// set true when that attribute is read. Only false has an effect, clearing the date, and
        /// DataContractSerializer reads this flag after StartDate, so a false flag there wins.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember]
        public bool StartDateSpecified {
            get {
                return this.startDateField.HasValue;
            }
            set {
                if (value == false) {
                    this.startDateField = null;
                }
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public System.DateTime EndDate {
            get {
                if (this.endDateField.HasValue) return this.endDateField.Value;
                else return new System.DateTime();
            }
            set {
                this.endDateField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember]
        public bool EndDateSpecified {
            get {
                return this.endDateField.HasValue;
            }
            set {
                if (value == false) {
                    this.endDateField = null;
                }
            }
        }
    }

    /// <summary>
    /// A name/value pair attached to a RetailProduct; a null Name or Value leaves that attribute
    /// out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://dev.service.example/Velrirel/API.xsd")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="https://dev.service.example/Velrirel/API.xsd", IsNullable=false)]
    [DataContract(Name = "RetailProductAttribute", Namespace = "https://dev.service.example/Velrirel/API.xsd")]
	public class RetailProductAttribute : EntityBase<RetailProductAttribute> {
        private int attributeIdField;
        
        private string nameField;
        
        private string valueField;
        
        private RetailProductAttributeType attributeTypeField;

        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public int AttributeId {
            get {
                return this.attributeIdField;
            }
            set {
                this.attributeIdField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <summary>
        /// An enum attribute. XmlSerializer writes the member name, so a value that is not a
        /// declared member of RetailProductAttributeType fails to serialize, and an unknown name
        /// fails to read.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public RetailProductAttributeType AttributeType {
            get {
                return this.attributeTypeField;
            }
            set {
                this.attributeTypeField = value;
            }
        }
    }
    
    /// <summary>
    /// One price entry of a RetailProduct; only its end date is optional.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://dev.service.example/Velrirel/API.xsd")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="https://dev.service.example/Velrirel/API.xsd", IsNullable=false)]
    [DataContract(Name = "RetailProductPricing", Namespace = "https://dev.service.example/Velrirel/API.xsd")]
	public class RetailProductPricing : EntityBase<RetailProductPricing> {
        private int productPriceIndexField;
        
        private int valueField;
        
        private System.DateTime startDateField;
        
        private System.Nullable<System.DateTime> endDateField;

        /// <summary>
        /// A plain int index; nothing here stops two entries on one product from sharing an index.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public int ProductPriceIndex {
            get {
                return this.productPriceIndexField;
            }
            set {
                this.productPriceIndexField = value;
            }
        }
        
        /// <summary>
        /// A plain int attribute; negative values and 0 are accepted as they stand.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public int Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <summary>
        /// Unlike the start date on ITSOIdentification, this one has no Specified flag, so it is
        /// always written, as DateTime.MinValue if never set.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public System.DateTime StartDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
            }
        }
        
        /// <summary>
        /// An unset end returns DateTime.MinValue here too; check EndDateSpecified to tell an
        /// open-ended price from one ending at MinValue.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public System.DateTime EndDate {
            get {
                if (this.endDateField.HasValue) return this.endDateField.Value;
                else return new System.DateTime();
            }
            set {
                this.endDateField = value;
            }
        }
        
        /// <summary>
        /// Assigning EndDate marks it present; setting this flag to false reopens the end, while
        /// setting it to true does nothing.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember]
        public bool EndDateSpecified {
            get {
                return this.endDateField.HasValue;
            }
            set {
                if (value == false) {
                    this.endDateField = null;
                }
            }
        }
    }
    
    /// <summary>
    /// Stands apart from RetailProduct: a product refers to it only through ProductTypeId, and it
    /// refers to its category only through ProductTypeCategoryId, with no object links either way.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://dev.service.example/Velrirel/API.xsd")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="https://dev.service.example/Velrirel/API.xsd", IsNullable=false)]
    [DataContract(Name = "RetailProductType", Namespace = "https://dev.service.example/Velrirel/API.xsd")]
	public class RetailProductType : EntityBase<RetailProductType> {
        private int retailProductTypeIdField;
        
        private string nameField;
        
        private string descriptionField;
        
        private bool activeField;
        
        private int productTypeCategoryIdField;

        /// <summary>
        /// Written even when 0, so an unassigned id reads back as 0.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public int RetailProductTypeId {
            get {
                return this.retailProductTypeIdField;
            }
            set {
                this.retailProductTypeIdField = value;
            }
        }
        
        /// <summary>
        /// Unlike on RetailProduct, Name and Description here are attributes, so a null value
        /// leaves the attribute out instead of omitting an element.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public bool Active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
        
        /// <summary>
        /// Holds a RetailProductTypeCategoryId by value only; nothing here checks that such a
        /// category exists.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public int ProductTypeCategoryId {
            get {
                return this.productTypeCategoryIdField;
            }
            set {
                this.productTypeCategoryIdField = value;
            }
        }
    }

    /// <summary>
    /// Same shape as RetailProductType without the category id; Name and Description are again
    /// attributes.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://dev.service.example/Velrirel/API.xsd")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="https://dev.service.example/Velrirel/API.xsd", IsNullable=false)]
    [DataContract(Name = "RetailProductTypeCategory", Namespace = "https://dev.service.example/Velrirel/API.xsd")]
	public class RetailProductTypeCategory : EntityBase<RetailProductTypeCategory> {
        private int retailProductTypeCategoryIdField;
        
        private string nameField;
        
        private string descriptionField;
        
        private bool activeField;

        /// <summary>
        /// The id a RetailProductType points to through ProductTypeCategoryId; 0 until assigned.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public int RetailProductTypeCategoryId {
            get {
                return this.retailProductTypeCategoryIdField;
            }
            set {
                this.retailProductTypeCategoryIdField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <summary>
        /// Written for both values; a new category starts inactive because the field starts false.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        public bool Active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
    }
}
