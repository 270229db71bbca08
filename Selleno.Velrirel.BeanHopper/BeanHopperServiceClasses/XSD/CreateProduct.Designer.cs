namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	
	
	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[global::System.SerializableAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[XmlInclude(typeof(CreateTYP29Product))]
	[XmlInclude(typeof(CreateTYP27Product))]
	[XmlInclude(typeof(CreateTYP23Product))]
	[XmlInclude(typeof(CreateTYP22Product))]
	[XmlInclude(typeof(CreateTYP16Product))]
	[XmlInclude(typeof(CreateTYP14Product))]
	[XmlInclude(typeof(CreateTYP2Product))]
	[global::System.Xml.Serialization.XmlRootAttribute("ProductToCreate", IsNullable=false)]
	[global::System.Xml.Serialization.XmlTypeAttribute()]
    [DataContract(Name="CreateProduct", Namespace="")]
	public class CreateProduct : EntityBase<CreateProduct> {
		
		private System.Nullable<TransactionType> transactionTypeField;
		
		private ushort oIDField;
		
		private byte tYPField;
		
		private byte pTYPField;
		
		private System.DateTime expiryDateField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [DataMember]
		public System.Nullable<TransactionType> TransactionType {
			get {
				return this.transactionTypeField;
			}
			set {
				this.transactionTypeField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public ushort OID {
			get {
				return this.oIDField;
			}
			set {
				this.oIDField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public byte TYP {
			get {
				return this.tYPField;
			}
			set {
				this.tYPField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public byte PTYP {
			get {
				return this.pTYPField;
			}
			set {
				this.pTYPField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public System.DateTime ExpiryDate {
			get {
				return this.expiryDateField;
			}
			set {
				this.expiryDateField = value;
			}
		}
	}
}
