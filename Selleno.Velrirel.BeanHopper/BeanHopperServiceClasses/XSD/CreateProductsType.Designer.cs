namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	
	
	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[global::System.SerializableAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRoot("CreateProducts", IsNullable=false)]
	[global::System.Xml.Serialization.XmlTypeAttribute()]
    [DataContract(Name="CreateProductsType", Namespace="")]
	public class CreateProductsType : EntityBase<CreateProductsType> {
		
		private System.Collections.Generic.List<CreateProduct> productToCreateField;
		
		public CreateProductsType() {
			this.productToCreateField = new System.Collections.Generic.List<CreateProduct>();
		}
		
		/// <remarks/>
        [System.Xml.Serialization.XmlElement("ProductToCreate")]
        [DataMember]
		public System.Collections.Generic.List<CreateProduct> ProductToCreate {
			get {
				return this.productToCreateField;
			}
			set {
				this.productToCreateField = value;
			}
		}
	}
}
