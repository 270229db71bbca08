namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="CardMediaUpdatedRequest", Namespace="")]
    public class CardMediaUpdatedRequest: EntityBase<CardMediaUpdatedRequest> {
        
        private string sourceIpAddressField;
        
        private string sessionKeyField;
        
        private bool leaveOpenField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceIpAddress {
            get {
                return this.sourceIpAddressField;
            }
            set {
                this.sourceIpAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionKey {
            get {
                return this.sessionKeyField;
            }
            set {
                this.sessionKeyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LeaveOpen {
            get {
                return this.leaveOpenField;
            }
            set {
                this.leaveOpenField = value;
            }
        }
    }
}
