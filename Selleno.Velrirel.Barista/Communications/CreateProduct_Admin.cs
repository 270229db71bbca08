/*
 * Defines XML-serializable message types for product requests: a fulfilment product order, a batch
 * of products to create, and a batch of product modifications. Each setter compares the incoming
 * value with its backing field and calls OnPropertyChanged from EntityBase only when the value
 * counts as changed, so a listener gets one notification per real update. The two batch types own
 * a list created in their constructors. XmlSerializer appends into that list when reading and
 * writes one element per item when writing. CreateProduct and ModifyProduct are the entries those
 * lists carry.
 */
namespace Selleno.Velrirel.Barista.Communications
{
    using System.Xml.Serialization;
    using TransactionType = Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.TransactionType;

    [ System.CodeDom.Compiler.GeneratedCodeAttribute( "System.Xml", "4.0.30319.33440" )]

    [ System.SerializableAttribute()]

    [ System.ComponentModel.DesignerCategoryAttribute( "code" )]

    [ System.Xml.Serialization.XmlTypeAttribute( AnonymousType = true )]

    [ System.Xml.Serialization.XmlRootAttribute( IsNullable = false )]
    public class FulfilmentProductOrder : EntityBase<FulfilmentProductOrder>
    {
        /// <summary>
        /// Backs Description, which has no XmlAttribute mark, so it is written as a child element
        /// rather than an attribute; a null value leaves the element out.
        /// </summary>
        private string descriptionField;

        private int productOrderIdField;

        private int retailProductIdField;

        [ System.Xml.Serialization.XmlAttributeAttribute() ]
        public int ProductOrderId
        {
            get
            {
                return this.productOrderIdField;
            }
            set
            {
                // Int Equals compares values, so assigning the same id again raises nothing; for
                // example, setting 5 and then 5 notifies once.
                if(!this.productOrderIdField.Equals(value))
                {
                    this.productOrderIdField = value;
                    this.OnPropertyChanged("ProductOrderId");
                }
            }
        }

        [ System.Xml.Serialization.XmlAttributeAttribute() ]
        public int RetailProductId
        {
            get
            {
                return this.retailProductIdField;
            }
            set
            {
                if(!this.retailProductIdField.Equals(value))
                {
                    this.retailProductIdField = value;
                    this.OnPropertyChanged("RetailProductId");
                }
            }
        }


        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                // While the field is null every assignment stores and notifies, even null over
                // null. Once a string is held, an equal string is ignored and a different string
                // or null notifies.
                if(this.descriptionField == null || !this.descriptionField.Equals(value))
                {
                    this.descriptionField = value;
                    this.OnPropertyChanged("Description");
                }
            }
        }
    }

    [ System.CodeDom.Compiler.GeneratedCodeAttribute( "System.Xml", "4.0.30319.33440" )]

    [ System.SerializableAttribute()]

    [ System.ComponentModel.DesignerCategoryAttribute( "code" )]

    [ System.Xml.Serialization.XmlTypeAttribute()]

    [ System.Xml.Serialization.XmlRootAttribute( "CreateProducts", IsNullable = false )]
    public class CreateProductsType : EntityBase<CreateProductsType>
    {
        /// <summary>
        /// Starts as an empty list, so a new batch serializes with no ProductToCreate elements and
        /// deserialization has a list to append into.
        /// </summary>
        private System.Collections.Generic.List<CreateProduct> productToCreateField;

        public CreateProductsType()
        {
            this.productToCreateField = new System.Collections.Generic.List<CreateProduct>();
        }

        /// <summary>
        /// Each item becomes a ProductToCreate element. An item of a derived type is tagged with
        /// xsi:type so that reading it back restores that subclass.
        /// </summary>
        [ System.Xml.Serialization.XmlElementAttribute( "ProductToCreate" )]
        public System.Collections.Generic.List<CreateProduct> ProductToCreate
        {
            get
            {
                return this.productToCreateField;
            }
            set
            {
                // List Equals is reference equality, so assigning a different list with identical
                // contents still replaces the field and notifies.
                if(this.productToCreateField == null || !this.productToCreateField.Equals(value))
                {
                    this.productToCreateField = value;
                    this.OnPropertyChanged("ProductToCreate");
                }
            }
        }
    }

    /// <summary>
    /// XmlInclude registers each derived product type so XmlSerializer can write and read it
    /// wherever CreateProduct is declared. A subclass not listed here cannot be serialized through
    /// a CreateProduct-typed slot.
    /// </summary>
    [ System.CodeDom.Compiler.GeneratedCodeAttribute( "System.Xml", "4.0.30319.33440" )]

    [ System.SerializableAttribute()]

    [ System.Xml.Serialization.XmlIncludeAttribute( typeof(CreateTYP29Product))]

    [ System.Xml.Serialization.XmlIncludeAttribute( typeof(CreateTYP27Product))]

    [ System.Xml.Serialization.XmlIncludeAttribute( typeof(CreateTYP23Product))]

    [ System.Xml.Serialization.XmlIncludeAttribute( typeof(CreateTYP22Product))]

    [ System.Xml.Serialization.XmlIncludeAttribute( typeof(CreateTYP16Product))]

    [ System.Xml.Serialization.XmlIncludeAttribute( typeof(CreateTYP14Product))]

    [ System.Xml.Serialization.XmlIncludeAttribute( typeof(CreateTYP2Product))]

    [ System.ComponentModel.DesignerCategoryAttribute( "code" )]

    [ System.Xml.Serialization.XmlTypeAttribute()]

    [ System.Xml.Serialization.XmlRootAttribute( "ProductToCreate", IsNullable = false )]
    public class CreateProduct : EntityBase<CreateProduct>
    {
        /// <summary>
        /// Nullable so the element can be written with xsi:nil when no transaction type is set, per
        /// the IsNullable element mapping below.
        /// </summary>
        private TransactionType? transactionTypeField;

        private ushort oIDField;

        private byte tYPField;

        private byte pTYPField;

        private System.DateTime expiryDateField;

        [ System.Xml.Serialization.XmlElementAttribute( IsNullable = true )]
        public TransactionType? TransactionType
        {
            get
            {
                return this.transactionTypeField;
            }
            set
            {
                // With no current value, every assignment notifies, including null over null. With
                // a value, only a different value or null notifies.
                if(!this.transactionTypeField.HasValue || !this.transactionTypeField.Equals(value))
                {
                    this.transactionTypeField = value;
                    this.OnPropertyChanged("TransactionType");
                }
            }
        }

        /// <summary>
        /// Serialized as an attribute, so OID and the byte codes below sit on the ProductToCreate
        /// element itself rather than as children.
        /// </summary>
        [ System.Xml.Serialization.XmlAttributeAttribute() ]
        public ushort OID
        {
            get
            {
                return this.oIDField;
            }
            set
            {
                if(!this.oIDField.Equals(value))
                {
                    this.oIDField = value;
                    this.OnPropertyChanged("OID");
                }
            }
        }

        [ System.Xml.Serialization.XmlAttributeAttribute() ]
        public byte TYP
        {
            get
            {
                return this.tYPField;
            }
            set
            {
                if(!this.tYPField.Equals(value))
                {
                    this.tYPField = value;
                    this.OnPropertyChanged("TYP");
                }
            }
        }

        [ System.Xml.Serialization.XmlAttributeAttribute() ]
        public byte PTYP
        {
            get
            {
                return this.pTYPField;
            }
            set
            {
                if(!this.pTYPField.Equals(value))
                {
                    this.pTYPField = value;
                    this.OnPropertyChanged("PTYP");
                }
            }
        }

        /// <summary>
        /// Written as an xs:dateTime attribute; an unset value serializes as DateTime.MinValue
        /// rather than being omitted.
        /// </summary>
        [ System.Xml.Serialization.XmlAttributeAttribute() ]
        public System.DateTime ExpiryDate
        {
            get
            {
                return this.expiryDateField;
            }
            set
            {
                // DateTime Equals compares ticks and ignores Kind, so two values that differ only
                // in Kind count as equal and raise no notification.
                if(!this.expiryDateField.Equals(value))
                {
                    this.expiryDateField = value;
                    this.OnPropertyChanged("ExpiryDate");
                }
            }
        }
    }

    [ System.CodeDom.Compiler.GeneratedCodeAttribute( "System.Xml", "4.0.30319.33440" )]

    [ System.SerializableAttribute()]

    [ System.ComponentModel.DesignerCategoryAttribute( "code" )]

    [ System.Xml.Serialization.XmlTypeAttribute()]

    [ System.Xml.Serialization.XmlRootAttribute( "ModifyProducts", IsNullable = false )]
    public class ModifyProductsType : EntityBase<ModifyProductsType>
    {
        /// <summary>
        /// Holds both kinds of modification entry in a single ordered list, so their relative
        /// document order survives a round trip.
        /// </summary>
        private System.Collections.Generic.List<ModifyProduct> itemsField;

        public ModifyProductsType()
        {
            this.itemsField = new System.Collections.Generic.List<ModifyProduct>();
        }

        /// <summary>
        /// The element name follows each item's runtime type. ModifySTRValue instances are written
        /// and read as ModifySTRValue elements, and other items as ProductToModify.
        /// </summary>
        [ System.Xml.Serialization.XmlElementAttribute( "ModifySTRValue", typeof(ModifySTRValue))]
        [ System.Xml.Serialization.XmlElementAttribute( "ProductToModify", typeof(ModifyProduct))]
        public System.Collections.Generic.List<ModifyProduct> Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                // As with the create batch, a distinct list instance always counts as a change,
                // even when it holds the same items.
                if(this.itemsField == null || !this.itemsField.Equals(value))
                {
                    this.itemsField = value;
                    this.OnPropertyChanged("Items");
                }
            }
        }
    }
}
