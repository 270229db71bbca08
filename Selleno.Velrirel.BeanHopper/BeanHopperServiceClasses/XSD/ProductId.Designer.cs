namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	
	
	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[global::System.SerializableAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[global::System.Xml.Serialization.XmlRootAttribute("ProductId", IsNullable=false)]
    [DataContract(Name="ProductId", Namespace="")]
	public class ProductId : EntityBase<ProductId> {
		
		private uint iSAM_IDField;
		
		private uint iSAM_SeqField;
		
		private byte productIndexField;
		
		/// <remarks/>
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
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
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public uint ISAM_Seq {
			get {
				return this.iSAM_SeqField;
			}
			set {
				this.iSAM_SeqField = value;
			}
		}
		
		/// <remarks/>
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
		public byte ProductIndex {
			get {
				return this.productIndexField;
			}
			set {
				this.productIndexField = value;
			}
		}
	}
}
