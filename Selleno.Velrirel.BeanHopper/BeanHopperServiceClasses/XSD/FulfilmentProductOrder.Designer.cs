namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	
	
	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[global::System.SerializableAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[global::System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [DataContract(Name="FulfilmentProductOrder", Namespace="")]
	public class FulfilmentProductOrder : EntityBase<FulfilmentProductOrder> {
		
		private string descriptionField;
		
		private int productOrderIdField;
		
		private int retailProductIdField;
		
		/// <remarks/>
		[DataMember]
		public string Description {
			get {
				return this.descriptionField;
			}
			set {
				this.descriptionField = value;
			}
		}
		
		/// <remarks/>
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public int ProductOrderId {
			get {
				return this.productOrderIdField;
			}
			set {
				this.productOrderIdField = value;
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
	}
}
