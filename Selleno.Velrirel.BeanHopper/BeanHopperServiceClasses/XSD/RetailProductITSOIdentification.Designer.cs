namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	
	
	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[global::System.SerializableAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[global::System.Xml.Serialization.XmlRootAttribute("RetailProductITSOIdentification", IsNullable=false)]
    [DataContract(Name="RetailProductITSOIdentification", Namespace="")]
	public class RetailProductITSOIdentification : EntityBase<RetailProductITSOIdentification> {
		
		private string rulesField;
		
		private System.DateTime startDateField;
		
		private System.Nullable<System.DateTime> endDateField;
		
		private int identificationIdField;
		
		private int retailProductIdField;
		
		private int oIDField;
		
		private sbyte tYPField;
		
		private sbyte pTYPField;
		
		/// <remarks/>
        [DataMember]
		public string Rules {
			get {
				return this.rulesField;
			}
			set {
				this.rulesField = value;
			}
		}
		
		/// <remarks/>
		[global::System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        [DataMember]
		public System.DateTime StartDate {
			get {
				return this.startDateField;
			}
			set {
				this.startDateField = value;
			}
		}
		
		/// <remarks/>
		[global::System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        [DataMember]
		public System.Nullable<System.DateTime> EndDate {
			get {
				return this.endDateField;
			}
			set {
				this.endDateField = value;
			}
		}
		
		/// <remarks/>
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public int IdentificationId {
			get {
				return this.identificationIdField;
			}
			set {
				this.identificationIdField = value;
			}
		}
		
		/// <remarks/>
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public int RetailProductId {
			get {
				return this.retailProductIdField;
			}
			set {
				this.retailProductIdField = value;
			}
		}
		
		/// <remarks/>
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
		
		/// <remarks/>
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public sbyte TYP {
			get {
				return this.tYPField;
			}
			set {
				this.tYPField = value;
			}
		}
		
		/// <remarks/>
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public sbyte PTYP {
			get {
				return this.pTYPField;
			}
			set {
				this.pTYPField = value;
			}
		}
	}
}
