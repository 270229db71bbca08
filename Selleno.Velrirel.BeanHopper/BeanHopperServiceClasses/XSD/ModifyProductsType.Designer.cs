namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	
	
	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[global::System.SerializableAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRoot("ModifyProducts", IsNullable=false)]
	[global::System.Xml.Serialization.XmlTypeAttribute()]
    [DataContract(Name="ModifyProductsType", Namespace="")]
	public class ModifyProductsType : EntityBase<ModifyProductsType> {

		private System.Collections.Generic.List<ModifyProduct> productToModifyField;

		public ModifyProductsType() {
			this.productToModifyField = new System.Collections.Generic.List<ModifyProduct>();
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("ProductToModify")]
        [DataMember]
		public System.Collections.Generic.List<ModifyProduct> ProductToModify {
			get {
				return this.productToModifyField;
			}
			set {
				this.productToModifyField = value;
			}
		}
	}
}
