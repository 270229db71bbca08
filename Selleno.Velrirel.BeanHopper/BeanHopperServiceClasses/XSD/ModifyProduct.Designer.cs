namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	
	
	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[global::System.SerializableAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[XmlInclude(typeof(ModifyTYP29Product))]
	[XmlInclude(typeof(ModifyTYP27Product))]
	[XmlInclude(typeof(ModifyTYP23Product))]
	[XmlInclude(typeof(ModifyTYP22Product))]
	[XmlInclude(typeof(ModifyTYP16Product))]
	[XmlInclude(typeof(ModifyTYP14Product))]
	[XmlInclude(typeof(ModifyTYP2Product))]
	[XmlInclude(typeof(ModifyProductStatus))]
	[global::System.Xml.Serialization.XmlRootAttribute("ProductToModify", IsNullable=false)]
	[global::System.Xml.Serialization.XmlTypeAttribute()]
    [DataContract(Name="ModifyProduct", Namespace="")]
	public class ModifyProduct : EntityBase<ModifyProduct> {

		private System.Nullable<TransactionType> transactionTypeField;
		
		private MethodOfPayment methodOfPaymentField;
		
		private System.Nullable<System.DateTime> expiryDateField;
		
		private string transactionReferenceField;
		
		private byte productIndexField;
		
		private uint iSAM_IDField;
		
		private uint iSAM_SeqField;
		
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
        [DataMember]
		public MethodOfPayment MethodOfPayment {
			get {
				return this.methodOfPaymentField;
			}
			set {
				this.methodOfPaymentField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [DataMember]
		public System.Nullable<System.DateTime> ExpiryDate {
			get {
				return this.expiryDateField;
			}
			set {
				this.expiryDateField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public string TransactionReference {
			get {
				return this.transactionReferenceField;
			}
			set {
				this.transactionReferenceField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public byte ProductIndex {
			get {
				return this.productIndexField;
			}
			set {
				this.productIndexField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public uint ISAM_ID {
			get {
				return this.iSAM_IDField;
			}
			set {
				this.iSAM_IDField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public uint ISAM_Seq {
			get {
				return this.iSAM_SeqField;
			}
			set {
				this.iSAM_SeqField = value;
			}
		}
	}
}
